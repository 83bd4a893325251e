/*
 * Turns command-line arguments into archive jobs (compress, extract, add, delete inside an
 * archive, rename inside an archive) or a path to display, then runs the jobs and switches the
 * form into its compress/extract view. The argument loop works as a small state machine. A short
 * switch token sets chg_param, which says what the next value means, and may set
 * before_valid_param_flg, the main operation. Each later value is then routed into one item object
 * (param) or into the plain compress and extract lists. After the loop, the error strings are
 * joined by category, a dialog may stop the run, and the jobs are handed to the *_proc methods and
 * comp_que_exec. compress_mode_start(string), compress_mode_change and the selection helpers pick
 * the path shown and read the tree and list in compress mode.
 */
using static DirectoryFileSearch.def;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace DirectoryFileSearch {
    public partial class Form1 : Form {
        #region 圧縮・解凍モード処理
        /// <summary>
        /// 圧縮・解凍モード開始（コマンドラインパラメータ処理）
        /// </summary>
        private bool compress_mode_start(string[] args) {
            // ret_flg is the method's result. It becomes true only after every requested job has
            // been handed over and comp_que_exec has run. In finally, a false value together with
            // a still-set comp_end_process_end_flg closes the form.
            bool ret_flg = false;

            // Null or empty args return true here, before the try, so neither the finally block
            // nor the closing call to compress_mode_start(disp_target) runs.
            if (args == null || args.Length == 0) {
                return true;
            }

            // disp_target is the path shown at the end. It is set by the first valid -p value or
            // by an implicit bare path, and it is passed on even when empty, where
            // compress_mode_start(string) applies its first-display fallback.
            string disp_target = string.Empty;// 表示対象
            // Each error string collects one category with one entry per line ending in "\n".
            // After the loop they are joined under headings in a fixed order, whatever order the
            // arguments came in.
            string param_err_msg = string.Empty;// パラメータエラー
            string no_param_err_msg = string.Empty;// パラメータ無し関連のエラー
            string uncomp_comp_target_not_exists_err = string.Empty;// 解凍する圧縮ファイルのエラー
            string comp_target_not_exists_err = string.Empty;// 圧縮するファイルのエラー
            string disp_target_not_exists_err = string.Empty;// 表示指定ファイル（先頭以外）のエラー
            // cd_path stays null until a -cd value arrives, and it only affects values resolved
            // after that point, so "-cd" must come before the paths it should apply to.
            string cd_path = null;// 現在のパス
            // chg_param is what the next value means: a switch, or "" for a bare path. Modifier
            // switches (-cd, -o, -xo, -ao, -ab, -pb) consume one value and then usually put
            // chg_param back to before_valid_param_flg.
            string chg_param = string.Empty;// 最新の有効なパラメータ
            string comp_err_msg = string.Empty;// 圧縮ファイルエラー
            string comp_extension_msg = string.Empty;// 圧縮ファイル拡張子エラー
            string del_name = string.Empty;// 圧縮ファイル内に指定ファイルが無い場合のエラー
            string other_err_msg = string.Empty;// その他のエラー
            string comp_uncomp_err = string.Empty;
            bool arg_abort_flg = false;
            // before_valid_param_flg holds the main operation. -xs, -d and -r refuse to follow any
            // operation, -a/-at accept only each other before them, and -x performs no such check.
            string before_valid_param_flg = string.Empty;// 前の処理を行う識別子
            // arc_disp_flg marks that a bare path became the display target because immediate
            // execution was not selected; it changes the wording of the error dialog.
            bool arc_disp_flg = false;// 暗黙的な表示があるかどうか
            // disp_flg is set by the first valid -p value. Every later -p value is reported in
            // disp_target_not_exists_err instead.
            bool disp_flg = false;// 最新の表示があるかどうか
            // uncomp_item is created only by -xs. Its values pass through the shared "-xs"/"-d"
            // and "-t" branches, which read param as a Del_Item.
            SelbeZa.common_compress.Uncomp_Item uncomp_item = null;
            // コマンドライン引数情報
            List<string> comp_file_list = null;
            // Both lists stay null until their first entry. A non-null list later triggers its own
            // uncomp_proc or comp_proc call, separate from the param job.
            List<string> uncomp_file_list = null;
            // uncomp_dest is the destination for the uncomp_file_list job, taken from a -o/-xo
            // value after -x or from a pending out_dest.
            string uncomp_dest = null;// 解凍先
            // param points at the same object as whichever of uncomp_item, comp_param, del_param
            // or rename_param was created last. Its kind selects the job after validation, and it
            // is disposed in finally.
            SelbeZa.common_compress.Item_Base param = null;
            SelbeZa.common_compress.Comp_Item comp_param = null;
            SelbeZa.common_compress.Del_Item del_param = null;
            SelbeZa.common_compress.Rename_Item rename_param = null;
            // rename_cnt counts -r values by position: 0 expects the archive path, 1 the source
            // name, 2 the destination name. Values after the third are ignored.
            int rename_cnt = 0;
            // out_dest holds an output path given before any operation. The next -x, -xs or -a/-at
            // switch takes it over and clears it.
            string out_dest = null;

            try {
                string path;
                string arc_path;
                // Each argument is handled either as a switch, ending with continue, or as a value
                // routed by chg_param.
                foreach (string target in args) {
                    // 識別子に相当
                    if (target.IndexOf('-') == 0 && target.Length <= 3) {
                        switch (target) {
                            case "-x":// 指定した圧縮ファイルを解凍
                                // A pending out_dest given before -x becomes the extraction
                                // destination of the -x list.
                                if (!string.IsNullOrEmpty(out_dest)) {
                                    uncomp_dest = out_dest;
                                    out_dest = null;
                                }
                                // Setting both variables means later values are archives to
                                // extract, and modifiers such as -cd return to this mode after
                                // their value.
                                chg_param = target;
                                before_valid_param_flg = target;
                                break;
                            case "-xs":// 指定した圧縮ファイルを解凍しファイル／ディレクトリを展開
                                // -xs conflicts with any earlier operation, including a second
                                // -xs.
                                if (!string.IsNullOrEmpty(before_valid_param_flg)) {
                                    param_err_msg += "パラメータ「" + before_valid_param_flg + "」と「" + target + "」は同時に使用できません。\n";
                                    arg_abort_flg = true;
                                    break;
                                }
                                // param now refers to the new Uncomp_Item, and a pending out_dest
                                // becomes its destination directory.
                                uncomp_item = new SelbeZa.common_compress.Uncomp_Item();
                                uncomp_item.target_list = new List<string>();
                                param = uncomp_item;
                                if (!string.IsNullOrEmpty(out_dest)) {
                                    uncomp_item.dest_dir = out_dest;
                                    out_dest = null;
                                }

                                chg_param = target;
                                before_valid_param_flg = target;
                                break;
                            case "-a":// 指定ファイル／ディレクトリを圧縮
                            case "-at":// 指定ファイル／ディレクトリを圧縮しsパス情報を保持
                                // -a and -at may repeat and mix. comp_param is created only once,
                                // so every -a/-at adds to the same path_list.
                                if (!string.IsNullOrEmpty(before_valid_param_flg) && before_valid_param_flg != "-a" && before_valid_param_flg != "-at") {
                                    param_err_msg += "パラメータ「" + before_valid_param_flg + "」と「" + target + "」は同時に使用できません。\n";
                                    arg_abort_flg = true;
                                    break;
                                }
                                if (comp_param == null) {
                                    comp_param = new SelbeZa.common_compress.Comp_Item();
                                    comp_param.path_list = new List<string>();
                                    param = comp_param;
                                }
                                if (!string.IsNullOrEmpty(out_dest)) {
                                    // A pending out_dest becomes the archive path only if
                                    // get_arc_path finds an archive in it, no archive is set yet,
                                    // and check_comp_extension accepts it. A rejected extension
                                    // records this switch token and aborts. If no archive is
                                    // found, out_dest stays pending.
                                    string arc = SelbeZa.common_compress.get_arc_path(out_dest, false);
                                    if (!string.IsNullOrEmpty(arc)) {
                                        if (string.IsNullOrEmpty(comp_param.arc_path)) {
                                            if (SelbeZa.common_compress.check_comp_extension(arc, true, false)) {
                                                comp_param.arc_path = out_dest;
                                                out_dest = null;
                                            }
                                            else {
                                                comp_extension_msg += target + "\n";
                                                arg_abort_flg = true;
                                            }
                                        }
                                    }
                                }
                                chg_param = target;
                                before_valid_param_flg = target;
                                break;
                            case "-d":// 指定した圧縮ファイルの指定ファイルを削除
                                // -d, like -xs and -r, must be the only operation.
                                if (!string.IsNullOrEmpty(before_valid_param_flg)) {
                                    param_err_msg += "パラメータ「" + before_valid_param_flg + "」と「" + target + "」は同時に使用できません。\n";
                                    arg_abort_flg = true;
                                    break;
                                }
                                chg_param = target;
                                before_valid_param_flg = target;
                                // The Del_Item's target_list is filled by the first archive value
                                // and by later -t/-xt values.
                                del_param = new SelbeZa.common_compress.Del_Item();
                                del_param.target_list = new List<string>();
                                param = del_param;
                                break;
                            case "-r":// 指定した圧縮ファイル内のファイル名／ディレクトリ名を変更
                                if (!string.IsNullOrEmpty(before_valid_param_flg)) {
                                    param_err_msg += "パラメータ「" + before_valid_param_flg + "」と「" + target + "」は同時に使用できません。\n";
                                    arg_abort_flg = true;
                                    break;
                                }
                                chg_param = target;
                                before_valid_param_flg = target;
                                // rename_param receives its archive, source and destination from
                                // the positional -r values counted by rename_cnt.
                                rename_param = new SelbeZa.common_compress.Rename_Item();
                                param = rename_param;
                                break;
                            case "-xt":// 指定した圧縮ファイルの指定ファイルを解凍
                            case "-xo":// 解凍先表示ディレクトリ（省略時は圧縮ファイルのあるディレクトリに解凍）
                            case "-ao":// 圧縮先圧縮ファイル（省略時は指定した圧縮対象と同階層にファイルを作成）
                            // These switches only change how the next value is read and leave
                            // before_valid_param_flg alone, so -p, for example, can appear with
                            // any operation.
                            case "-p":
                                chg_param = target;
                                break;
                            case "-o":// 出力先の指定
                                // -o is rewritten as -ao right after -a and as -xo right after -x.
                                // In every other state (for example after -at or -xs) it stays -o
                                // and is handled by the "-o" value branch.
                                if (chg_param == "-a") {
                                    chg_param = "-ao";
                                    break;
                                }
                                if (chg_param == "-x") {
                                    chg_param = "-xo";
                                    break;
                                }
                                chg_param = target;
                                break;
                            // -cd, -pb, -ab and -t also just set the mode for the following value.
                            case "-cd":// 作業ディレクトリ
                            case "-pb":// 圧縮基準ディレクトリ-a/-at
                            case "-ab":// 圧縮基準ディレクトリ-d/-cと圧縮内変更フォルダ基準ディレクトリ-xd/-td/-xs
                            case "-t":
                                chg_param = target;
                                break;
                            default:
                                // An unknown switch is only reported and does not abort. chg_param
                                // keeps its previous value, so the next value keeps its previous
                                // meaning.
                                param_err_msg += "パラメータ「" + target + "」はサポートしておりません。無視されます。\n";
                                break;
                        }
                        continue;
                    }
                    // This check is reached only by values, so an error raised by a switch takes
                    // effect at the first value after it.
                    if (arg_abort_flg) {
                        break;
                    }
                    // 引数
                    bool wild_param_flg = false;// ワイルド有無
                    // A value that fails the first wild_str_check but passes the second is marked
                    // as a wildcard. A value that fails both is rejected and stops the loop. Most
                    // branches below refuse wildcards; only -t/-xt and -a/-at expand them.
                    if (!SelbeZa.common.wild_str_check(true, false, false, target)) {
                        if (SelbeZa.common.wild_str_check(false, true, false, target)) {
                            wild_param_flg = true;
                        } else {

                            param_err_msg += "パラメータ「" + target + "」のワイルドカード指定に誤りがあります。\n";
                            arg_abort_flg = true;
                            break;
                        }
                    }
                    // The value is interpreted according to the mode set by the last switch or by
                    // the previous value.
                    switch (chg_param) {
                        case "-cd":// 作業フォルダ
                            cd_path = target;
                            // Like the other modifiers, -cd takes one value and returns to the
                            // operation's value mode, so "-x -cd C:\w a.zip" extracts C:\w\a.zip.
                            // Without an operation the mode is cleared and the next value is a
                            // bare path.
                            if (!(string.IsNullOrEmpty(before_valid_param_flg))) {
                                chg_param = before_valid_param_flg;
                                break;
                            }
                            chg_param = string.Empty;
                            break;
                        case "-x"://「-x」（「-xo」があれば定義）＋「-cd」
                            // The full path, not just the archive path, is added, so a path inside
                            // the archive is kept for uncomp_proc. chg_param stays -x, so "-x
                            // a.zip b.zip" queues both. Errors here are recorded without aborting.
                            string path_x = SelbeZa.common_path.get_current_fullpath(target, cd_path, true);
                            string arc_path_x = SelbeZa.common_compress.get_arc_path(path_x, true);
                            if (!string.IsNullOrEmpty(arc_path_x) && File.Exists(arc_path_x)) {
                                if (SelbeZa.common_compress.arc_path_check(arc_path_x)) {
                                    if (uncomp_file_list == null) {
                                        uncomp_file_list = new List<string>();
                                    }
                                    uncomp_file_list.Add(path_x);
                                }
                                else {
                                    comp_err_msg += target + "\n";
                                }
                            }
                            else {
                                uncomp_comp_target_not_exists_err += target + "\n";
                            }
                            break;
                        case "-xs": //「-xs」または「-d」＋「-ab」「-t」＋「-cd」
                        case "-d": {
                                // The archive value for -xs/-d must name one concrete archive, so
                                // wildcards abort.
                                if (wild_param_flg) {
                                    param_err_msg += "パラメータ「" + chg_param + "」の値としてワイルドカードは使用できません。（" + target + "）\n";
                                    arg_abort_flg = true;
                                    break;
                                }
                                SelbeZa.common_compress.Del_Item del_item = (SelbeZa.common_compress.Del_Item)param;
                                // The first valid value fixes del_item.arc_path. Its inner part
                                // (target_name) becomes arc_base when it is a directory in -xs
                                // mode; otherwise it is added as a target.
                                path = SelbeZa.common_path.get_current_fullpath(target, cd_path, true);
                                arc_path = SelbeZa.common_compress.get_arc_path(path, true);
                                if (!string.IsNullOrEmpty(arc_path)) {
                                    if (File.Exists(arc_path)) {
                                        if (SelbeZa.common_compress.arc_path_check(arc_path)) {
                                            string target_name = SelbeZa.common_compress.get_arc_target_name(arc_path, path);
                                            if (string.IsNullOrEmpty(del_item.arc_path)) {
                                                del_item.arc_path = arc_path;
                                            }
                                            if (!string.IsNullOrEmpty(target_name)) {
                                                // 先にDir判定ロジック
                                                bool dir_flg = SelbeZa.common_compress.dir_exists(arc_path, target_name, get_retry_level());
                                                // dir_exists is evaluated before the -xs test
                                                // because add_path_list also needs to know whether
                                                // the inner target is a directory.
                                                if (chg_param == "-xs" & dir_flg) {
                                                    del_item.arc_base = target_name;
                                                }
                                                else {
                                                    SelbeZa.common_path.add_path_list(target_name, dir_flg, del_item.target_list, false, false);
                                                }
                                            }
                                            // 連続指定可
                                            chg_param = "-t";
                                        }
                                        else {
                                            // Unlike the -x branch, any archive problem for -xs/-d
                                            // aborts the whole run.
                                            comp_err_msg += target + "\n";
                                            arg_abort_flg = true;
                                        }
                                    }
                                    else {
                                        uncomp_comp_target_not_exists_err += target + "\n";
                                        arg_abort_flg = true;
                                    }
                                }
                                else {
                                    uncomp_comp_target_not_exists_err += target + "\n";
                                    arg_abort_flg = true;
                                }
                                break;
                            }
                        case "-xo":// 「-xo」表示フォルダ／「-ao」圧縮ファイル名／「-x」解凍フォルダ、「-xs」解凍フォルダ
                            // -xo accepts a value with no operation, after -x, or after -xs. The
                            // value goes to uncomp_dest, to uncomp_item.dest_dir, or is kept as
                            // out_dest for a later operation. Restoring chg_param with no
                            // operation gives "", so the next value is a bare path.
                            if (before_valid_param_flg == string.Empty || before_valid_param_flg == "-x" || before_valid_param_flg == "-xs") {
                                if (wild_param_flg) {
                                    param_err_msg += "パラメータ「" + chg_param + "」の値としてワイルドカードは使用できません。（" + target + "）\n";
                                    arg_abort_flg = true;
                                    break;
                                }
                                string path_out = SelbeZa.common_path.get_current_fullpath(target, cd_path, true);
                                if (before_valid_param_flg == "-x") {
                                    // 圧縮の前に解凍するとき
                                    uncomp_dest = path_out;
                                }
                                else if (before_valid_param_flg != string.Empty) {
                                    // 解凍先を設定
                                    uncomp_item.dest_dir = path_out;
                                }
                                else {
                                    // 出力先を保持
                                    out_dest = path_out;
                                }
                                chg_param = before_valid_param_flg;
                            }
                            else {
                                // chg_param is not restored here, so every following value also
                                // lands in this branch and adds the same message until another
                                // switch appears.
                                param_err_msg += "解凍ではないため、解凍先の指定「" + chg_param + "」は無効です。\n";
                            }
                            break;
                        case "-xt":// 圧縮ファイル指定：解凍するターゲット溶か圧縮したいファイルの指定
                        case "-t": {
                                // -t/-xt values are inner targets of the archive chosen by the
                                // -xs/-d value. A path that resolves into an archive must be the
                                // same archive and, when arc_base is set, lie under it. A plain
                                // name is joined onto arc_base instead.
                                if (before_valid_param_flg == "-xs" || before_valid_param_flg == "-d") {
                                    SelbeZa.common_compress.Del_Item del_item = (SelbeZa.common_compress.Del_Item)param;
                                    path = SelbeZa.common_path.get_current_fullpath(target, cd_path, true);
                                    arc_path = SelbeZa.common_compress.get_arc_path(path, true);
                                    // 解凍支持ファイル
                                    string target_normal = string.Empty;
                                    if (!string.IsNullOrEmpty(arc_path)) {
                                        // Only one archive can be handled per -xs/-d run. A value
                                        // pointing into a different archive aborts.
                                        if (!(SelbeZa.common_path.path_equals(del_item.arc_path, arc_path))) {
                                            param_err_msg += "パラメータ「" + before_valid_param_flg + "」では、複数の圧縮ファイルの操作はできません。（" + target + "）\n";
                                            arg_abort_flg = true;
                                            break;
                                        }
                                        target_normal = SelbeZa.common_compress.get_arc_target_name(arc_path, path);

                                        if (!string.IsNullOrEmpty(del_item.arc_base)) {
                                            if (!SelbeZa.common_path.sub_dir_member_check(del_item.arc_base, target_normal)) {
                                                param_err_msg += "パラメータ「" + before_valid_param_flg + "」では、圧縮ファイル内の基準ディレクトリが異なる操作はできません。（" + target + "）\n";
                                                arg_abort_flg = true;
                                                break;
                                            }
                                        }
                                    }
                                    else {
                                        target_normal = SelbeZa.common_path.common_dir_add(del_item.arc_base, target);
                                    }

                                    // The archive listing is read again for every -t value. With a
                                    // wildcard, each entry whose lowercased name matches the
                                    // lowercased pattern is added, with its directory flag taken
                                    // from File_Data.kind. Without a wildcard, a file match is
                                    // tried before a directory match. Names with no match go to
                                    // del_name without aborting.
                                    List<SelbeZa.common_compress.File_Data> files = new List<SelbeZa.common_compress.File_Data>();
                                    if (SelbeZa.common_compress.get_file_data(del_item.arc_path, files, get_retry_level())) {
                                        if (wild_param_flg) {
                                            bool exists_flg = false;
                                            foreach (SelbeZa.common_compress.File_Data f in files) {
                                                if (SelbeZa.common.wild_str_match(f.file_name.ToLower(), target_normal.ToLower())) {
                                                    SelbeZa.common_path.add_path_list(SelbeZa.common_path.common_dir_delete(f.file_name, del_item.arc_base), f.kind == SelbeZa.common_compress.File_Data.KIND.DIR, del_item.target_list, true, true);
                                                    exists_flg = true;
                                                }
                                            }
                                            if (!(exists_flg)) {
                                                del_name += target + "\n";
                                            }
                                        }
                                        else if (SelbeZa.common_compress.file_exists(files, target_normal)) {
                                            SelbeZa.common_path.add_path_list(SelbeZa.common_path.common_dir_delete(target_normal, del_item.arc_base), false, del_item.target_list, true, true);
                                        }
                                        else if (SelbeZa.common_compress.dir_exists(files, target_normal)) {
                                            SelbeZa.common_path.add_path_list(SelbeZa.common_path.common_dir_delete(target_normal, del_item.arc_base), true, del_item.target_list, true, true);
                                        }
                                        else {
                                            del_name += target + "\n";
                                        }
                                    }
                                    else {
                                        // Only a failed listing read aborts; unmatched names are
                                        // merely reported.
                                        other_err_msg += "圧縮ファイル「" + del_item.arc_path + "」の読み込みに失敗\n";
                                        arg_abort_flg = true;
                                    }
                                    // The listing is dropped after each value because the next -t
                                    // value reads it afresh.
                                    files.Clear();
                                    files = null;
                                }
                                else {
                                    // As with -xo, chg_param stays unchanged, so later values keep
                                    // producing this message.
                                    param_err_msg += "解凍ではないため、解凍先の指定「" + chg_param + "」は無効です。\n";
                                }
                                break;
                            }
                        case "-ab":// -xt+-d/-cの基準フォルダ、-rのターゲットフォルダの基準
                            // -ab sets the base directory inside the archive. For -r and -a/-at
                            // the first value wins and later ones are only reported. For -xs/-d it
                            // must come before any target.
                            if (before_valid_param_flg == "-xs" || before_valid_param_flg == "-d" || before_valid_param_flg == "-r" || before_valid_param_flg == "-a" || before_valid_param_flg == "-at") {
                                if (before_valid_param_flg == "-r") {
                                    if (string.IsNullOrEmpty(rename_param.arc_base)) {
                                        // A later -r archive value that has a non-empty inner path
                                        // overwrites this arc_base.
                                        rename_param.arc_base = target;
                                    }
                                    else {
                                        param_err_msg += "すでに圧縮ファイル内の基準ディレクトリ「" + rename_param.arc_base + "」が設定されているため、「" + target + "」は無効です。\n";
                                    }
                                }
                                else if (before_valid_param_flg == "-a" || before_valid_param_flg == "-at") {
                                    // 圧縮の基準ディレクトリ
                                    if (string.IsNullOrEmpty(comp_param.arc_base)) {
                                        // Setting a base inside the archive switches the Comp_Item
                                        // to add, so dispatch calls comp_add_proc instead of
                                        // comp_proc.
                                        comp_param.arc_base = target;
                                        comp_param.kind = SelbeZa.common_compress.Comp_Kind.add;// ここは追加情報
                                    }
                                    else {
                                        param_err_msg += "すでに圧縮ファイル内の基準ディレクトリ「" + comp_param.arc_base + "」が設定されているため、「" + target + "」は無効です。\n";
                                    }
                                }
                                else {
                                    SelbeZa.common_compress.Del_Item del_item = (SelbeZa.common_compress.Del_Item)param;
                                    // Targets already collected were reduced against the old base,
                                    // so changing the base afterwards aborts.
                                    if (del_item.target_list != null && del_item.target_list.Count > 0) {
                                        param_err_msg += "すでにターゲットが設定されているため、圧縮ファイル内の基準ディレクトリの指定「" + chg_param + "」は無効です。\n";
                                        arg_abort_flg = true;
                                        break;
                                    }
                                    if (string.IsNullOrEmpty(del_item.arc_base)) {
                                        del_item.arc_base = target;
                                    }
                                    else {
                                        param_err_msg += "すでに圧縮ファイル内の基準ディレクトリ「" + del_item.arc_base + "」が設定されているため、「" + target + "」は無効です。\n";
                                    }
                                }
                                // The -ab value is stored as given, without resolving it against
                                // cd_path, because it names a path inside the archive.
                                chg_param = before_valid_param_flg;
                            }
                            else {
                                param_err_msg += "パラメータ「" + before_valid_param_flg + "」では、圧縮ファイル内の基準ディレクトリの指定「" + chg_param + "」は無効です。\n";
                            }
                            break;
                        case "-pb":// 「-pb」＋「-a」＋「-at」圧縮時のベースディレクトリ設定
                            // -pb must precede every -a/-at source, because each source is passed
                            // through common_dir_delete with path_base at the moment it is added.
                            // A later base would not match paths already stored.
                            if (before_valid_param_flg == "-a" || before_valid_param_flg == "-at") {
                                if (comp_param.path_list != null && comp_param.path_list.Count > 0) {
                                    param_err_msg += "すでに圧縮対象が設定されているため、基準ディレクトリの指定「" + chg_param + "」は無効です。\n";
                                    arg_abort_flg = true;
                                }
                                else {
                                    // Only a successful base restores the operation mode. After
                                    // the abort at the branch above, the loop stops anyway.
                                    comp_param.path_base = SelbeZa.common_path.get_current_fullpath(target, cd_path, true);
                                    chg_param = before_valid_param_flg;
                                }
                            }
                            else {
                                param_err_msg += "圧縮ではないため、基準ディレクトリの指定「" + chg_param + "」は無効です。\n";
                            }
                            break;
                        case "-a":
                        case "-at": {
                                // With plain -a, a value that points into an archive (while none
                                // is set) names the archive to create or add to, not a source. An
                                // inner path becomes arc_base and turns the job into an add. The
                                // mode then becomes -at, so later values are sources.
                                if (chg_param == "-a") {
                                    // 圧縮ファイル含む
                                    path = SelbeZa.common_path.get_current_fullpath(target, cd_path, true);
                                    arc_path = SelbeZa.common_compress.get_arc_path(path, false);
                                    if (!string.IsNullOrEmpty(arc_path)) {
                                        if (string.IsNullOrEmpty(comp_param.arc_path)) {
                                            if (SelbeZa.common_compress.check_comp_extension(arc_path, true, false)) {
                                                comp_param.arc_path = arc_path;
                                                // 暗黙的に-at
                                                string target_name = SelbeZa.common_compress.get_arc_target_name(arc_path, path);
                                                if (!string.IsNullOrEmpty(target_name)) {
                                                    comp_param.arc_base = target_name;
                                                    comp_param.kind = SelbeZa.common_compress.Comp_Kind.add;// ここは追加情報
                                                }

                                                // Both variables change, so modifiers following this
                                                // value return to -at rather than -a.
                                                chg_param = "-at";
                                                before_valid_param_flg = "-at";
                                                break;
                                            }
                                            else {
                                                // A rejected archive extension aborts. The value
                                                // still falls through to the source handling below
                                                // before the loop stops.
                                                comp_extension_msg += target + "\n";
                                                arg_abort_flg = true;
                                            }
                                        }
                                    }
                                }
                                // Sources resolve against path_base when set, otherwise against
                                // cd_path. A wildcard is split at its first '*'. For
                                // "C:\w\log*.txt", the text before the '*' is "C:\w\log"; if
                                // get_parent_path gives "C:\w", the search pattern is "log*.txt".
                                // The +1 skips the separator.
                                string comp_path_a = SelbeZa.common_path.get_base_or_current_fullpath(target, comp_param.path_base, cd_path, true);
                                if (wild_param_flg) {
                                    int wild_ind = comp_path_a.IndexOf("*");
                                    string parent_path = SelbeZa.common_path.get_parent_path(comp_path_a.Substring(0, wild_ind));
                                    string search_name = comp_path_a.Substring(parent_path.Length + 1);
                                    DirectoryInfo di = new DirectoryInfo(parent_path);
                                    if (di.Exists) {
                                        bool find_flg = false;
                                        // EnumerateDirectories and EnumerateFiles match only
                                        // inside that one directory, with no recursion. Matching
                                        // directories are added before matching files.
                                        foreach (DirectoryInfo dinfo in di.EnumerateDirectories(search_name)) {
                                            string target_file_path = SelbeZa.common_path.common_dir_delete(dinfo.FullName, comp_param.path_base);
                                            comp_param.path_list.Add(target_file_path);
                                            find_flg = true;
                                        }
                                        foreach (FileInfo info in di.EnumerateFiles(search_name)) {
                                            string target_file_path = SelbeZa.common_path.common_dir_delete(info.FullName, comp_param.path_base);
                                            comp_param.path_list.Add(target_file_path);
                                            find_flg = true;
                                        }
                                        // A wildcard that matches nothing, or whose directory is
                                        // missing, is reported without aborting.
                                        if (!(find_flg)) {
                                            comp_target_not_exists_err += target + "\n";
                                        }
                                    }
                                    else {
                                        comp_target_not_exists_err += target + "\n";
                                    }
                                }
                                else if (File.Exists(comp_path_a) || Directory.Exists(comp_path_a)) {
                                    string target_file_path = SelbeZa.common_path.common_dir_delete(comp_path_a, comp_param.path_base);
                                    comp_param.path_list.Add(target_file_path);
                                }
                                else {
                                    comp_target_not_exists_err += target + "\n";
                                }
                                break;
                            }
                        case "-ao":// 圧縮ファイルの保存先指定、圧縮ファイルの作成名
                            // -ao names the archive to create. With no operation the value becomes
                            // out_dest, but chg_param is not restored, so a following value would
                            // replace it. After -a/-at it overwrites any archive chosen earlier.
                            if (before_valid_param_flg == string.Empty || before_valid_param_flg == "-a" || before_valid_param_flg == "-at") {
                                if (wild_param_flg) {
                                    param_err_msg += "パラメータ「" + chg_param + "」の値としてワイルドカードは使用できません。（" + target + "）\n";
                                    arg_abort_flg = true;
                                    break;
                                }
                                if (before_valid_param_flg == string.Empty) {
                                    out_dest = SelbeZa.common_path.get_current_fullpath(target, cd_path, true);
                                }
                                else {
                                    comp_param.arc_path = SelbeZa.common_path.get_current_fullpath(target, cd_path, true);
                                    chg_param = before_valid_param_flg;
                                }
                            }
                            else {
                                param_err_msg += "圧縮ではないため、圧縮先の指定「" + chg_param + "」は無効です。\n";
                            }
                            break;
                        case "-p":
                            // Wildcards are refused because -p names exactly one path to display.
                            if (wild_param_flg) {
                                param_err_msg += "パラメータ「" + chg_param + "」の値としてワイルドカードは使用できません。（" + target + "）\n";
                                arg_abort_flg = true;
                                break;
                            }
                            if (!(disp_flg)) {
                                path = SelbeZa.common_path.get_current_fullpath(target, cd_path, true);
                                // 圧縮ファイル含めての存在確認
                                arc_path = SelbeZa.common_compress.get_arc_path(path, false);
                                // A path counts as present if the archive file inside it exists,
                                // or if the path itself is an existing file or directory. The &&
                                // binds tighter than the two ||.
                                if ((!string.IsNullOrEmpty(arc_path)) && File.Exists(arc_path) ||
                                   File.Exists(path) || Directory.Exists(path)) {
                                    disp_flg = true;
                                    disp_target = path;
                                    // Clearing comp_end_process_end_flg keeps the window open in
                                    // finally even when a job fails, because there is a path to
                                    // show.
                                    comp_end_process_end_flg = false;
                                }
                                else {
                                    disp_target_not_exists_err += target + "\n";
                                }
                            }
                            else {
                                disp_target_not_exists_err += target + "\n";
                            }
                            break;
                        case "-o"://出力先の指定（引数として別途指定）
                            // A plain -o is reached after -at, -xs or when no operation is given,
                            // since -a and -x turn it into -ao/-xo. With no operation the break
                            // skips restoring chg_param, so the next value also sets out_dest.
                            if (before_valid_param_flg == string.Empty || before_valid_param_flg == "-x" || before_valid_param_flg == "-xs" || before_valid_param_flg == "-a" || before_valid_param_flg == "-at") {
                                if (wild_param_flg) {
                                    param_err_msg += "パラメータ「" + chg_param + "」の値としてワイルドカードは使用できません。（" + target + "）\n";
                                    arg_abort_flg = true;
                                    break;
                                }
                                path = SelbeZa.common_path.get_current_fullpath(target, cd_path, true);
                                if (before_valid_param_flg == string.Empty) {
                                    out_dest = path;
                                    break;
                                }
                                // After -a/-at the value replaces the archive path, after -x it
                                // sets uncomp_dest, and after -xs it sets the Uncomp_Item
                                // destination.
                                if (before_valid_param_flg == "-a" || before_valid_param_flg == "-at") {
                                    comp_param.arc_path = path;
                                }
                                else if (before_valid_param_flg == "-x") {
                                    // 圧縮の前に解凍するとき
                                    uncomp_dest = path;
                                }
                                else if (before_valid_param_flg == "-xs") {
                                    // 圧縮の前に解凍するとき
                                    uncomp_item.dest_dir = path;
                                }
                                chg_param = before_valid_param_flg;
                            }
                            else {
                                param_err_msg += "圧縮／解凍ではないため、出力先の指定「" + chg_param + "」は無効です。\n";
                            }
                            break;
                        case "-r":// 圧縮ファイル内のファイル名を変更（変更前を指定）
                            // All three -r values are literal names, so wildcards abort.
                            if (wild_param_flg) {
                                param_err_msg += "パラメータ「" + chg_param + "」の値としてワイルドカードは使用できません。（" + target + "）\n";
                                arg_abort_flg = true;
                                break;
                            }
                            if (rename_cnt == 0) {
                                // The first value must resolve into an existing archive that
                                // passes arc_path_check. An inner path in it becomes the rename
                                // base.
                                path = SelbeZa.common_path.get_current_fullpath(target, cd_path, true);
                                arc_path = SelbeZa.common_compress.get_arc_path(path, true);
                                if (!string.IsNullOrEmpty(arc_path)) {
                                    if (File.Exists(arc_path)) {
                                        if (SelbeZa.common_compress.arc_path_check(arc_path)) {
                                            rename_param.arc_path = arc_path;
                                            string target_name = SelbeZa.common_compress.get_arc_target_name(arc_path, path);
                                            if (!string.IsNullOrEmpty(target_name)) {
                                                rename_param.arc_base = target_name;
                                            }
                                            rename_cnt++;
                                        }
                                        else {
                                            comp_err_msg += target + "\n";
                                            arg_abort_flg = true;
                                        }
                                    }
                                    else {
                                        uncomp_comp_target_not_exists_err += target + "\n";
                                        arg_abort_flg = true;
                                    }
                                }
                                else {
                                    uncomp_comp_target_not_exists_err += target + "\n";
                                    arg_abort_flg = true;
                                }
                            }
                            else if (rename_cnt == 1) {
                                // The second and third values are stored as given, without
                                // resolving, because they name entries inside the archive.
                                rename_param.src_name = target;
                                rename_cnt++;
                            }
                            else if (rename_cnt == 2) {
                                rename_param.dest_name = target;
                                rename_cnt++;
                            }
                            break;
                        case "":// ファイル指定
                            // A bare path is refused once an operation has been chosen, since it
                            // would be unclear which job it belongs to.
                            if (!string.IsNullOrEmpty(before_valid_param_flg)) {
                                param_err_msg += "パラメータ「" + before_valid_param_flg + "」では、「" + target + "」は無効です。\n";
                                arg_abort_flg = true;
                                break;
                            }
                            if (wild_param_flg) {
                                param_err_msg += "パラメータが未定義の場合、値としてワイルドカードは使用できません。（" + target + "）\n";
                                arg_abort_flg = true;
                                break;
                            }
                            string path_s = SelbeZa.common_path.get_current_fullpath(target, cd_path, true);
                            string arc_path_s = SelbeZa.common_compress.get_arc_path(path_s, true);
                            // With immediate execution selected (radioButton6), existing archives
                            // go to the extract list and other existing files or directories go to
                            // the compress list. Otherwise the first existing path becomes the
                            // implicit display target, and every later bare path is an error.
                            if (Form2Obj.radioButton6.Checked) {
                                // 即実行
                                if (!string.IsNullOrEmpty(arc_path_s) && File.Exists(arc_path_s)) {
                                    // 解凍
                                    if (SelbeZa.common_compress.arc_path_check(arc_path_s)) {
                                        if (uncomp_file_list == null) {
                                            uncomp_file_list = new List<string>();
                                        }
                                        uncomp_file_list.Add(path_s);
                                    }
                                    else {
                                        comp_err_msg += target + "\n";
                                    }
                                }
                                else if (File.Exists(path_s) || Directory.Exists(path_s)) {
                                    // 圧縮
                                    if (comp_file_list == null) {
                                        comp_file_list = new List<string>();
                                    }
                                    comp_file_list.Add(path_s);
                                }
                                else {
                                    no_param_err_msg += target + "\n";
                                }
                            }
                            else if (string.IsNullOrEmpty(disp_target)) {
                                // 暗黙的表示
                                if (!string.IsNullOrEmpty(arc_path_s) && File.Exists(arc_path_s) ||
                                   File.Exists(path_s) || Directory.Exists(path_s)) {
                                    arc_disp_flg = true;
                                    disp_target = path_s;
                                    comp_end_process_end_flg = false;
                                }
                                else {
                                    no_param_err_msg += target + "\n";
                                }
                            }
                            else {
                                no_param_err_msg += target + "\n";
                            }
                            break;
                        default:// デフォルトが有効なファイルを検索／解凍モードで定義できない
                            param_err_msg += "スイッチ「" + chg_param + "」、バラメータ「" + target + "」は無効です。";
                            break;
                    }
                    // Any abort raised while handling a value ends the loop right away.
                    if (arg_abort_flg) {
                        break;
                    }
                }
                // 以下パラメータのチェック
                comp_uncomp_err = string.Empty;
                if (!string.IsNullOrEmpty(param_err_msg)) {
                    comp_uncomp_err += "【パラメータエラー】\n" + param_err_msg;
                }
                if (!string.IsNullOrEmpty(no_param_err_msg)) {
                    comp_uncomp_err += "【指定なしファイルエラー】\n" + no_param_err_msg;
                }
                if (!string.IsNullOrEmpty(uncomp_comp_target_not_exists_err)) {
                    comp_uncomp_err += "【解凍する圧縮ファイルエラー】\n" + uncomp_comp_target_not_exists_err;
                }
                if (!string.IsNullOrEmpty(comp_target_not_exists_err)) {
                    comp_uncomp_err += "【圧縮するファイルエラー】\n" + comp_target_not_exists_err;
                }
                if (!string.IsNullOrEmpty(disp_target_not_exists_err)) {
                    comp_uncomp_err += "【表示指定ファイル（先頭以外）】\n" + disp_target_not_exists_err;
                }
                if (!string.IsNullOrEmpty(comp_err_msg)) {
                    comp_uncomp_err += "【設定が無効な圧縮ファイル】\n" + comp_err_msg;
                }
                if (!string.IsNullOrEmpty(comp_extension_msg)) {
                    comp_uncomp_err += "【圧縮できない拡張子】\n" + comp_extension_msg;
                }
                if (!string.IsNullOrEmpty(del_name)) {
                    comp_uncomp_err += "【解凍指定エラー】\n" + del_name;
                }
                if (!string.IsNullOrEmpty(other_err_msg)) {
                    comp_uncomp_err += "【その他エラー】\n" + other_err_msg;
                }
                // Outcomes when errors exist: an abort shows the errors and returns false. An
                // implicit display shows a notice and continues. Queued list jobs ask OK/Cancel,
                // and Cancel returns false. A -p display continues. Everything else returns false.
                // So non-aborting errors in a run that has only a param job end at the last case.
                if (comp_uncomp_err != string.Empty) {
                    if (arg_abort_flg) {
                        comp_uncomp_err = "以下のエラーのため実行できません。\n\n" + comp_uncomp_err;
                        MessageBox.Show(comp_uncomp_err, "コマンドライン引数エラー", MessageBoxButtons.OK);
                        return false;
                    }
                    // arc_disp_flg is tested before the lists, and both can never be set together,
                    // so the order only affects which message text is chosen.
                    if (arc_disp_flg) {
                        comp_uncomp_err = "「" + disp_target + "」を表示します。\n「" + Form2Obj.radioButton5.Text + "」設定となっているため以下のファイルは無効です。\n圧縮・解凍を即実行したい場合は設定「" + Form2Obj.tabControl1.TabPages[(int)setting_tab_num.comp_mode].Text + "」タブの「" + Form2Obj.radioButton6.Text + "」を選択してください。\n\n" + comp_uncomp_err;
                        MessageBox.Show(comp_uncomp_err, "コマンドライン引数情報", MessageBoxButtons.OK);
                    }
                    else if (comp_file_list != null || uncomp_file_list != null) {
                        comp_uncomp_err = "以下のエラーがあります。\n有効なファイルに対して実行を継続しますか？\n\n" + comp_uncomp_err;
                        if (MessageBox.Show(comp_uncomp_err, "コマンドライン引数エラー", MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.Cancel) {
                            arg_abort_flg = true;
                            return false;
                        }
                    }
                    else if (disp_flg) {
                        comp_uncomp_err = "以下のエラーがありますが、指定されたパスの表示を行います。\n\n" + comp_uncomp_err;
                        MessageBox.Show(comp_uncomp_err, "コマンドライン引数エラー", MessageBoxButtons.OK);
                    }
                    else {
                        comp_uncomp_err = "有効なパスがありません。\n\n" + comp_uncomp_err;
                        MessageBox.Show(comp_uncomp_err, "コマンドライン引数エラー", MessageBoxButtons.OK);
                        return false;
                    }
                }

                // The param job runs first, then the -x/bare-archive extract list, then the
                // bare-path compress list. Each one reports its own failure without stopping the
                // others.
                if (param != null) {
                    string comp_proc_msg = string.Empty;
                    switch (param.kind) {
                        case SelbeZa.common_compress.Comp_Kind.comp:
                            ret_flg = comp_proc(comp_param.arc_path, comp_param.path_list, comp_param.path_base, false, ref comp_proc_msg, Form2Obj.checkBox32.Checked, null, false);
                            break;
                        // The Uncomp_Item is wrapped in a Comp_Param. The wrapper is disposed here
                        // only when uncomp_proc reports failure.
                        case SelbeZa.common_compress.Comp_Kind.uncomp:
                            SelbeZa.common_compress.Comp_Param param_uncomp = new SelbeZa.common_compress.Comp_Param(SelbeZa.common_compress.Comp_Kind.uncomp);
                            param_uncomp.UnCompItemAdd(uncomp_item);
                            ret_flg = uncomp_proc(param_uncomp, uncomp_item.dest_dir, false, ref comp_proc_msg, Form2Obj.checkBox32.Checked, null, false);
                            if (!(ret_flg)) {
                                param_uncomp.Dispose();
                            }
                            break;
                        case SelbeZa.common_compress.Comp_Kind.add:
                            // The add kind comes from -ab or from an inner path in the -a archive
                            // value. The add also receives arc_base so new entries go under that
                            // directory.
                            ret_flg = comp_add_proc(comp_param.arc_path, comp_param.arc_base, comp_param.path_list, comp_param.path_base, ref comp_proc_msg, Form2Obj.checkBox32.Checked, null, false);
                            break;
                        case SelbeZa.common_compress.Comp_Kind.delete:
                            ret_flg = comp_del_proc(del_param.arc_path, del_param.arc_base, del_param.target_list, ref comp_proc_msg, Form2Obj.checkBox32.Checked, null, false);
                            break;
                        case SelbeZa.common_compress.Comp_Kind.rename:
                            ret_flg = comp_rename_proc(rename_param.arc_path, rename_param.arc_base, rename_param.src_name, rename_param.dest_name, ref comp_proc_msg, Form2Obj.checkBox32.Checked, null, false);
                            break;
                    }
                    if (!(ret_flg)) {
                        string cap;
                        // The caption depends on kind: a non-negative kind names the operation, a
                        // negative one gives the argument-error caption.
                        if (param.kind >= 0) {
                            cap = SelbeZa.common_compress.Comp_Kind_Str[(int)param.kind] + "結果";
                        }
                        else {
                            cap = "引数エラー";
                        }
                        comp_uncomp_err = SelbeZa.common_compress.Comp_Kind_Str[(int)param.kind] + "失敗\n" + comp_proc_msg;
                        MessageBox.Show(comp_uncomp_err, cap, MessageBoxButtons.OK);
                    }
                }
                if (uncomp_file_list != null) {
                    string uncomp_proc_msg = string.Empty;
                    // All -x values and bare archive paths are extracted in one call into
                    // uncomp_dest. That is null when no destination was given, which leaves the
                    // default location to uncomp_proc.
                    if (!uncomp_proc(uncomp_file_list, string.Empty, uncomp_dest, false, ref uncomp_proc_msg, Form2Obj.checkBox32.Checked, null, false)) {
                        comp_uncomp_err = "解凍失敗\n" + uncomp_proc_msg;
                        MessageBox.Show(comp_uncomp_err, "解凍結果", MessageBoxButtons.OK);
                    }
                }
                if (comp_file_list != null) {
                    string comp_proc_msg = string.Empty;
                    // Bare-path compression passes a null archive path and false where the other
                    // calls pass checkBox32.Checked.
                    if (!comp_proc(null, comp_file_list, string.Empty, false, ref comp_proc_msg, false, null, false)) {
                        comp_uncomp_err = "圧縮失敗\n" + comp_proc_msg;
                        MessageBox.Show(comp_uncomp_err, "圧縮結果", MessageBoxButtons.OK);
                    }
                }
                // comp_que_exec runs after all jobs have been handed over, whether or not any of
                // them failed, and ret_flg is then true.
                comp_que_exec();
                ret_flg = true;
            }
            catch (Exception ex) {
                // Any exception thrown while parsing or dispatching (for example a failing cast or
                // file-system error) is shown with the current chg_param and
                // before_valid_param_flg, and the method returns false.
                comp_uncomp_err = "圧縮・解凍モード開始でパラメータの解析に失敗しました。\n" + ex.Message + "\n\n解析中パラメータ：" + chg_param + " " + before_valid_param_flg;
                MessageBox.Show(comp_uncomp_err, "圧縮・解凍モード開始エラー", MessageBoxButtons.OK);
                return false;
            }
            finally {
                // finally runs on every exit from the try, including the early returns. It
                // releases the lists, disposes param, and closes the form on failure unless a
                // display target cleared comp_end_process_end_flg.
                if (uncomp_file_list != null) {
                    uncomp_file_list.Clear();
                    uncomp_file_list = null;
                }
                if (comp_file_list != null) {
                    comp_file_list.Clear();
                    uncomp_file_list = null;
                }

                if (param != null) {
                    param.Dispose();
                }
                if (!ret_flg && comp_end_process_end_flg) {
                    Close();
                }
            }
            // Reached only when the try completed without an early return. The view switches to
            // disp_target even when it is empty.
            compress_mode_start(disp_target);
            return ret_flg;
        }
        /// <summary>
        /// Switches the form into compress mode, on the first call only, by swapping the visible
        /// controls, setting up the drive tree and creating the list sorter once. It then shows
        /// path through specified_path_disp.
        /// </summary>
        public void compress_mode_start(string path) {
            if (!compress_mode) {
                compress_mode = true;
                listView1.Visible = false;
                groupBox5.Visible = false;
                treeView1.Visible = true;
                listView2.Visible = true;
                groupBox10.Visible = true;
                button13.Enabled = true;
                size_label.Visible = true;

                // Which button group shows depends on checkBox14 together with compress_mode, so
                // this call follows setting compress_mode to true.
                button_disp_change(Form2Obj.checkBox14.Checked);

                SelbeZa.common_tree.node_drive_set(treeView1, imageList2);

                if (listViewItemSorter == null) {
                    listViewItemSorter = new SelbeZa.common_ListView.ListViewItemComparer();
                    // The three comparer modes cover the three list columns in order (name, size,
                    // date), and Priority_Column = 1 sets the size column as the priority column.
                    listViewItemSorter.ColumnModes = new SelbeZa.common_ListView.ListViewItemComparer.ComparerMode[3] {
                        SelbeZa.common_ListView.ListViewItemComparer.ComparerMode.String_priority,
                        SelbeZa.common_ListView.ListViewItemComparer.ComparerMode.File_Size,
                        SelbeZa.common_ListView.ListViewItemComparer.ComparerMode.DateTime_priority};
                    //比較方法の設定
                    listViewItemSorter.Priority_Column = 1;
                }

                label2.Text = "圧縮・解凍モード";

                // キャンセル処理
                cancel_button_control();
            }

            // On the first display, an empty path, or one that both common_drive.Exists checks and
            // arc_path_check reject, falls back to root_path. Later calls pass the path through
            // unchecked.
            if (this.compress_mode_first_disp) {
                // 可視化要処理
                if (string.IsNullOrEmpty(path) ||
                    !SelbeZa.common_drive.Exists(path, true) && !SelbeZa.common_drive.Exists(path, false) &&
                    !SelbeZa.common_compress.arc_path_check(path)) {
                    path = root_path;
                }
            }
            // 移動（内部で呼び出されて重複うっかり防止）
            specified_path_disp(path, true);
        }
        /// <summary>
        /// Chooses the starting path when switching from the normal list. First it tries the
        /// selected item's bikou path parsed as Biko_Data; then the item's name column; then
        /// textBox1; on the first display textBox10; and finally root_path. The result goes through
        /// path_clean.
        /// </summary>
        private void compress_mode_change() {
            string path = String.Empty;
            if (listView1.SelectedItems.Count > 0) {
                ListViewItem lvi = listView1.SelectedItems[0];
                string name = lvi.SubItems[(int)column_index.path].Text;
                disp_kind kind = get_disp_kind(lvi.SubItems[(int)column_index.kind].Text);
                Biko_Data data = new Biko_Data(lvi.SubItems[(int)column_index.bikou].Text);// 備考
                if (SelbeZa.common_path.path_valid_check(data.path, false)) {
                    string arc_path;
                    // For a path inside an existing archive, the four archive item kinds append
                    // the item's name to data.path, while other kinds use data.path itself. A
                    // missing archive file leaves path empty, so the fallbacks apply.
                    if ((arc_path = SelbeZa.common_compress.get_arc_path(data.path, false)) != null) {
                        // ファイル存在
                        if ((File.Exists(arc_path))) {
                            if (kind == disp_kind.dirsrc_arc_file || kind == disp_kind.easysrc_arc_file || kind == disp_kind.dirsrc_arc_dir || kind == disp_kind.easysrc_arc_dir) {
                                path = SelbeZa.common_path.common_dir_add(data.path, name);
                            }
                            else {
                                path = data.path;
                            }
                            // 存在しない場合は無視
                        }
                    }
                    else {
                        // 圧縮ファイルでない場合
                        if (Directory.Exists(data.path) || File.Exists(data.path)) {
                            path = data.path;
                        }
                    }
                }
                else {
                    // When the bikou path fails path_valid_check, the name column is used directly
                    // if it exists on disk.
                    if (Directory.Exists(name) || File.Exists(name)) {
                        path = name;
                    }
                }
            }
            // The fallbacks apply only when the selection gave no usable path. textBox10 and
            // root_path are tried only on the first compress-mode display.
            if (path == string.Empty) {
                string now_path = textBox1.Text;
                if (Directory.Exists(now_path) || File.Exists(now_path)) {
                    path = now_path;
                }
                else if (compress_mode_first_disp) {
                    // 圧縮モードの過去データディレクトリ
                    path = Form2Obj.textBox10.Text;
                    if (!File.Exists(path) &&
                        !Directory.Exists(path)) {
                        path = root_path;
                    }
                }
            }
            compress_mode_start(SelbeZa.common_path.path_clean(path));
        }
        #region 表示ボタン制御（通常／圧縮モード）
        /// <summary>
        /// groupBox8 and groupBox9 replace groupBox1 only when flg is set and the form is in
        /// compress mode. In normal mode groupBox1 always shows.
        /// </summary>
        public void button_disp_change(bool flg) {
            if (flg & compress_mode) {
                groupBox1.Visible = false;
                groupBox8.Visible = true;
                groupBox9.Visible = true;
            }
            else {
                groupBox1.Visible = true;
                groupBox8.Visible = false;
                groupBox9.Visible = false;
            }
        }
        #endregion
        /// <summary>
        /// The selected tree node's path wins; with no usable node path, now_comp_disp_path is
        /// returned instead, which may itself be empty.
        /// </summary>
        private string get_node_path() {
            string node_path = SelbeZa.common_tree.get_select_node_path(treeView1);
            if (string.IsNullOrEmpty(node_path)) {
                node_path = now_comp_disp_path;
            }
            return node_path;
        }
        // パスと選択リストのリスト（ディレクトリ選択ならそのまま・ファイル選択なら空・未選択はディレクトリ指定が無効）
        private string get_one_of_select_path(bool dir_get_flg) {
            // Returns null when there is no node path. Otherwise it returns the node path, or the
            // first selected list item joined to it when the list has focus. With dir_get_flg, the
            // item is used only if it exists as a directory by common_drive.Exists(item_path,
            // true); a file selection then gives back the node path.
            string base_path = get_node_path();
            if (string.IsNullOrEmpty(base_path)) {
                return null;
            }

            string select_path = base_path;
            if (list_forcus_flg) {
                if (listView2.SelectedItems.Count > 0) {
                    string item_path = SelbeZa.common_path.common_dir_add(base_path, this.listView2.SelectedItems[0].SubItems[(int)comp_mode_columns.file_name].Text);
                    if (dir_get_flg) {
                        if (SelbeZa.common_drive.Exists(item_path, true)) {
                            select_path = item_path;
                        }
                    }
                    else {
                        select_path = item_path;
                    }
                }
            }
            return select_path;
        }
        #endregion
    }
}
