/*
 * Holds the shared static settings and state for archive work: retry level, password and backup
 * options, cancel flags, the error and info message text, and the progress bar and label
 * references. It defines item classes for compress, add, extract, delete and rename requests, and
 * Comp_Param, which collects such items and renders them as a confirmation text. UnZip carries out
 * these operations on ZIP files with System.IO.Compression. It registers itself in exec_data when
 * constructed and removes that entry on Dispose. read fills the entry listing, from the cache
 * first, and uncomp, delete and add call read before working when no listing is held yet. Every
 * operation appends failures to the one static err_msg and reports progress and cancellation
 * through the static common_compress helpers, so all operations share that state.
 */
using Microsoft.VisualBasic.FileIO;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;

namespace SelbeZa
{
    partial class common_compress
    {
        /// <summary>
        /// Default grouping level used when extracting; the compression default on the next line is
        /// Lump instead.
        /// </summary>
        public static Individ_Level uncomp_individ_level = Individ_Level.Individ_FILE;
        public static Individ_Level comp_individ_level = Individ_Level.Lump;

        //リトライの設定値（0では回数が１で１回の実行しかない）
        public static int base_retry_level = 0;


        //圧縮時パスワード設定
        public static bool comp_password_flg = false;

        //解凍時パスワード設定
        public static bool uncomp_password_flg = false;

        //パスワード文字列
        public static string passward_str = string.Empty;
        private static bool pass_set_flg = false;

        //バックアップ設定
        public static bool backup_flg = true;
        /// <summary>
        /// Only meaningful while backup_flg is set; backup_dir starts as null, so no directory is
        /// chosen until a caller assigns one.
        /// </summary>
        public static bool backup_recycler = true;  //バックアップ時にごみ箱を使う
        public static string backup_dir = null;

        //７ｚコマンドを使用しない（ＬＬＺＭＡのパフォーマンスを利用しない）
        public static bool force_exec_no_expand = false;

        public static int hash_code = 0;

        /// <summary>
        /// Range and position values, each starting at -1 until assigned; one shared instance is
        /// kept in the static state_data field.
        /// </summary>
        public class State_Data
        {
            public int Minimum = -1;
            public int Maximum = -1;
            public int Value = -1;

            public State_Data()
            {
            }
        }

        /// <summary>
        /// Common base for every queued operation; kind tells which subclass the object is, and
        /// get_check_str casts on that value, so kind must always agree with the runtime type. The
        /// base Dispose does nothing.
        /// </summary>
        public class Item_Base : IDisposable
        {
            /// <summary>
            /// Each subclass constructor overwrites this; an Item_Base created directly keeps non
            /// and is passed over by the switch in get_check_str.
            /// </summary>
            public Comp_Kind kind = Comp_Kind.non;
            public string arc_path;

            public void Dispose()
            {
            }

        }
        /// <summary>
        /// Describes a new archive (comp) or an addition to an existing one (add); path_list
        /// entries are relative to path_base, and arc_base is the folder inside the archive that
        /// receives added files.
        /// </summary>
        public class Comp_Item : Item_Base {
            public List<string> path_list;
            public string path_base = string.Empty;
            public string arc_base = string.Empty;

            public Comp_Item()
            {
                this.kind = Comp_Kind.comp;
            }
            /// <summary>
            /// add_flg selects add over comp. A non-null path_list is copied into a new list, so
            /// later changes to the caller's list do not reach this item; a null list leaves
            /// path_list null.
            /// </summary>
            public Comp_Item(string arc_path, List<string> path_list, string path_base, bool add_flg = false, string arc_base = "")
            {
                if( add_flg == true)
                {
                    this.kind = Comp_Kind.add;
                }
                else
                {
                    this.kind = Comp_Kind.comp;
                }
                this.arc_path = arc_path;
                if (path_list != null)
                {
                    this.path_list = new List<string>(path_list);
                }
                this.path_base = path_base;
                this.arc_base = arc_base;
            }

            /// <summary>
            /// Hides Item_Base.Dispose rather than overriding it, so this body runs only when it is
            /// called through a Comp_Item-typed reference.
            /// </summary>
            public new void Dispose()
            {
                if(path_list != null)
                {
                    path_list.Clear();
                    path_list = null;
                }
            }
        }
        /// <summary>
        /// Extends Del_Item to reuse its target_list and arc_base; dest_dir is where the selected
        /// entries are written.
        /// </summary>
        public class Uncomp_Item : Del_Item {
            public string dest_dir = string.Empty;
            /// <summary>
            /// The Del_Item base constructor runs first and sets delete, so this assignment is what
            /// leaves the item as uncomp.
            /// </summary>
            public Uncomp_Item()
            {
                this.kind = Comp_Kind.uncomp;
            }
            /// <summary>
            /// Copy constructor used by Comp_Param.UnCompItemAdd. kind is copied from the source
            /// rather than forced to uncomp, and target_list becomes a new list, so the queued copy
            /// does not share its list with the caller's item.
            /// </summary>
            public Uncomp_Item(Uncomp_Item item)
            {
                this.kind = item.kind;
                this.arc_path = item.arc_path;
                if (item.target_list != null)
                {
                    this.target_list = new List<string>(item.target_list);
                }
                this.arc_base = item.arc_base;
                this.dest_dir = item.dest_dir;
            }
            /// <summary>
            /// A null target_list stays null; get_check_str shows such an item as extracting the
            /// whole archive.
            /// </summary>
            public Uncomp_Item(string arc_path, List<string> target_list, string arc_base, string dest_dir) {
                this.kind = Comp_Kind.uncomp;
                this.arc_path = arc_path;
                if(target_list != null)
                {
                    this.target_list = new List<string>(target_list);
                }
                this.arc_base = arc_base;
                this.dest_dir = dest_dir;
            }
        }
        /// <summary>
        /// Entries to remove from an archive; each target is joined to arc_base before it is
        /// matched against entry names.
        /// </summary>
        public class Del_Item : Item_Base
        {
            public List<string> target_list;
            public string arc_base = string.Empty;

            public Del_Item()
            {
                this.kind = Comp_Kind.delete;
            }
            /// <summary>
            /// target_list is copied when not null; a null list stays null.
            /// </summary>
            public Del_Item(string arc_path, List<string> target_list, string arc_base)
            {
                this.kind = Comp_Kind.delete;
                this.arc_path = arc_path;
                if (target_list != null)
                {
                    this.target_list = new List<string>(target_list);
                }
                this.arc_base = arc_base;
            }

            /// <summary>
            /// Like Comp_Item.Dispose, this hides the base method and runs only when called through
            /// a Del_Item-typed reference.
            /// </summary>
            public new void Dispose()
            {
                if (target_list != null)
                {
                    target_list.Clear();
                    target_list = null;
                }
            }
        }
        /// <summary>
        /// Renames src_name to dest_name, both taken relative to arc_base inside the archive at
        /// arc_path.
        /// </summary>
        public class Rename_Item : Item_Base
        {
            public string src_name = string.Empty;
            public string dest_name = string.Empty;
            public string arc_base = string.Empty;

            public Rename_Item()
            {
                this.kind = Comp_Kind.rename;
            }
            public Rename_Item(string arc_path, string arc_base, string src_name, string dest_name)
            {
                this.kind = Comp_Kind.rename;
                this.arc_path = arc_path;
                this.arc_base = arc_base;
                this.src_name = src_name;
                this.dest_name = dest_name;
            }
        }

        /// <summary>
        /// Options for one run. Comp_Param.Clear empties and drops exec_path_list but keeps the
        /// rest of this object.
        /// </summary>
        public class Exec_Setting
        {
            public string disp_path;
            public string delete_path;
            public bool uncomp_dir_add_flg;
            public comp_end_callback call_back;
            public List<string> exec_path_list;
            public bool state_disp_flg = true;
            public bool res_disp_flg = true;
            public Exec_Setting()
            {
            }
        }
        /// <summary>
        /// An ordered batch of items that may be of mixed kinds, together with retry and redo
        /// values and the run settings.
        /// </summary>
        public class Comp_Param : IDisposable
        {
            public Comp_Kind kind = Comp_Kind.non;
            public List<Item_Base> items = new List<Item_Base>();
            public int retry_level;
            public bool redo_flg;
            public object redo_item;
            public Exec_Setting setting;

            public Comp_Param()
            {
            }
            public Comp_Param(Comp_Kind kind)
            {
                this.kind = kind;
            }
            /// <summary>
            /// The finalizer calls Dispose. Dispose does not suppress finalization, so an object
            /// disposed by hand runs Clear a second time later; Clear's null checks make that
            /// repeat do nothing.
            /// </summary>
            ~Comp_Param()
            {
                Dispose();
            }
            /// <summary>
            /// Unlike Reset, this sets items to null, so any Add method called afterwards throws
            /// NullReferenceException.
            /// </summary>
            public void Dispose()
            {
                Clear();
                items = null;
            }
            /// <summary>
            /// Keeps the items list object, setting, retry_level and redo fields; only the queued
            /// items and exec_path_list are dropped before kind changes.
            /// </summary>
            public void Reset(Comp_Kind kind)
            {
                Clear();
                this.kind = kind;
            }
            /// <summary>
            /// item.Dispose binds to Item_Base.Dispose here because the loop variable's static type
            /// is Item_Base. The items are then removed from the list, which itself stays usable.
            /// </summary>
            public void Clear()
            {
                if(items != null)
                {
                    foreach(Item_Base item in items)
                    {
                        item.Dispose();
                    }
                    items.Clear();
                }
                if(setting != null && setting.exec_path_list != null)
                {
                    setting.exec_path_list.Clear();
                    setting.exec_path_list = null;
                }
            }
            /// <summary>
            /// Always queues a comp item; AddItemAdd is the variant that produces an add item.
            /// </summary>
            public void CompItemAdd(string arc_path, List<string> path_list, string path_base)
            {
                Comp_Item item = new Comp_Item(arc_path, path_list, path_base, false);
                items.Add(item);
            }
            /// <summary>
            /// Stores a copy made by the Uncomp_Item copy constructor, so the caller may go on
            /// changing u_item.
            /// </summary>
            public void UnCompItemAdd(Uncomp_Item u_item)  //release all step for extract
            {
                items.Add(new Uncomp_Item(u_item));
            }

            /// <summary>
            /// Does not build an item here; it hands the single target, the destination and this
            /// batch's items list to common_compress.uncomp_target_add.
            /// </summary>
            public void UnCompItemAdd(string arc_path, string target, string arc_base, string dest_dir)  //uncomp,individ one
            {
                common_compress.uncomp_target_add(arc_path, target, arc_base, dest_dir, items);
            }
            /// <summary>
            /// The parameter order differs from the Comp_Item constructor: arc_base comes second
            /// here and is passed last there, with add_flg set to true.
            /// </summary>
            public void AddItemAdd(string arc_path, string arc_base, List<string> path_list, string path_base)
            {
                Comp_Item item = new Comp_Item(arc_path, path_list, path_base, true, arc_base);
                items.Add(item);
            }
            public void DelItemAdd(string arc_path, string arc_base, List<string> target_list)
            {
                Del_Item item = new Del_Item(arc_path, target_list, arc_base);
                items.Add(item);
            }

            public void RenameItemAdd(string arc_path, string arc_base, string src_name, string dest_name)
            {
                Rename_Item item = new Rename_Item(arc_path, arc_base, src_name, dest_name);
                items.Add(item);
            }

            /// <summary>
            /// Builds the Japanese confirmation text, one block per item and concatenated with no
            /// separator between blocks. max_count caps the paths listed per item, -1 meaning no
            /// cap. The check runs after a path is added, so max_count 3 with 5 paths lists 3 and
            /// appends 他2ファイル, exactly 3 paths lists 3 with no suffix, and max_count 0 still lists
            /// one path.
            /// </summary>
            public string get_check_str(int max_count)
            {
                string out_str = string.Empty;
                foreach (Item_Base item in items)
                {
                    // Reset for every item so the cap applies to each item on its own.
                    int cnt = 0;
                    switch (item.kind)
                    {
                        case Comp_Kind.comp:
                        case Comp_Kind.add:
                            {
                                Comp_Item tgt_item = (Comp_Item)item;
                                // An empty or null archive name is shown as 未定義 (undefined).
                                out_str += "【圧縮ファイル名】\n" + ((string.IsNullOrEmpty(tgt_item.arc_path)? "未定義":tgt_item.arc_path));
                                if (tgt_item.kind == Comp_Kind.add)
                                {
                                    out_str += "\n\n【追加先】\n" + tgt_item.arc_base;
                                }
                                out_str += "\n\n【圧縮対象】\n";

                                foreach (string path in tgt_item.path_list)
                                {
                                    // Shown paths are path_base joined with each relative entry
                                    // through common_path.common_dir_add.
                                    string path_str = common_path.common_dir_add(tgt_item.path_base, path);
                                    out_str += path_str + "\n";
                                    cnt++;
                                    if (max_count > -1 && max_count <= cnt)
                                    {
                                        int other_cnt = tgt_item.path_list.Count - cnt;
                                        if (other_cnt <= 0)
                                        {
                                            break;
                                        }
                                        // The remaining count is appended with no newline after
                                        // it, and the loop stops.
                                        out_str += "他" + other_cnt.ToString() + "ファイル";
                                        break;
                                    }
                                }
                            }
                            break;

                        case Comp_Kind.uncomp:
                            {
                                Uncomp_Item tgt_item = (Uncomp_Item)item;
                                out_str += "【圧縮ファイル名】\n" + item.arc_path;
                                out_str += "\n\n【解凍先】\n" + (string.IsNullOrEmpty(tgt_item.dest_dir) ? "未定義" : tgt_item.dest_dir);
                                out_str += "\n\n【解凍ターゲット】\n";
                                // A null or empty target list means the whole archive, shown as
                                // 全体.
                                if (tgt_item.target_list != null && tgt_item.target_list.Count > 0)
                                {
                                    foreach (string path in tgt_item.target_list)
                                    {
                                        string path_str = common_path.common_dir_add(tgt_item.arc_base, path);
                                        out_str += "\t" + path_str + "\n";
                                        cnt++;
                                        if (max_count > -1 && max_count <= cnt)
                                        {
                                            int other_cnt = tgt_item.target_list.Count - cnt;
                                            if (other_cnt <= 0)
                                            {
                                                break;
                                            }
                                            out_str += "他" + other_cnt.ToString() + "ファイル";
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    out_str += "\t全体\n";
                                }
                            }
                            break;

                        case Comp_Kind.delete:
                            {
                                Del_Item tgt_item = (Del_Item)item;
                                out_str += "【圧縮ファイル名】\n" + item.arc_path;
                                out_str += "\n\n【削除対象】\n";
                                // The archive path is written once as the file name and once more
                                // as the first line under the delete heading, before the
                                // tab-indented targets.
                                out_str += item.arc_path + "\n";
                                foreach (string path in tgt_item.target_list)
                                {
                                    string path_str = common_path.common_dir_add(tgt_item.arc_base, path);
                                    out_str += "\t" + path_str + "\n";
                                    cnt++;
                                    if (max_count > -1 && max_count <= cnt)
                                    {
                                        int other_cnt = tgt_item.target_list.Count - cnt;
                                        if (other_cnt <= 0)
                                        {
                                            break;
                                        }
                                        out_str += "他" + other_cnt.ToString() + "ファイル";
                                        break;
                                    }
                                }
                            }
                            break;

                        case Comp_Kind.rename:
                            {
                                Rename_Item tgt_item = (Rename_Item)item;
                                out_str += "【圧縮ファイル名】\n" + item.arc_path;
                                // Both names are shown joined to arc_base, the way the rename
                                // applies inside the archive.
                                out_str += "\n\n【名前変更対象】\n" + common_path.common_dir_add(tgt_item.arc_base, tgt_item.src_name);
                                out_str += "\n\n【変更名】\n" + common_path.common_dir_add(tgt_item.arc_base, tgt_item.dest_name);
                            }
                            break;
                    }
                }
                return out_str;
            }
        }

        /// <summary>
        /// exec_data receives an add call from each UnZip constructor and a matching delete call
        /// from its Dispose, keyed by DLL file name, kind and archive path.
        /// </summary>
        private static State_Data state_data = new State_Data();
        private static Exec_Dll_Data exec_data = new Exec_Dll_Data();

        /// <summary>
        /// Messages accumulate: the code here appends with += and never clears it, and UnZip.comp
        /// returns false at once if it is not empty after the common-directory lookup.
        /// </summary>
        public static string err_msg = string.Empty;
        public static string info_msg = string.Empty;
        public static bool detail_flg = true;
        public static bool cancel_req_flg = false;
        /// <summary>
        /// Set when the user chooses Cancel in the password prompt or at the overwrite check, so
        /// callers can tell a cancel apart from a failure.
        /// </summary>
        public static bool canceled_flg = false;
        private static bool state_disp_flg = true;

        /// <summary>
        /// One archive listing entry. UnZip.read fills it with the uncompressed and compressed
        /// sizes and a ratio of -1, and marks names ending in the directory separator as DIR.
        /// </summary>
        public class File_Data
        {
            public enum KIND { FILE, DIR, ERR };
            public string file_name;
            public DateTime last_write_time;
            public long file_size;
            public long pack_size;
            public int ratio;
            public KIND kind;
            public File_Data(string file_name, DateTime time, long file_size, long pack_size, int ratio, KIND kind)
            {
                this.file_name = file_name;
                this.last_write_time = time;
                this.file_size = file_size;
                this.pack_size = pack_size;
                this.ratio = ratio;
                this.kind = kind;
            }
        }

        public class Init_Data
        {
            public Control ext_checkBox_area = null;
            public Control setting_area = null;
            public ToolTip toolTip = null;
            public change_flg_proc_Callback callback = null;
            public Control comp_ext_area = null;
            public Label state_label = null;
            public ProgressBar progress_bar = null;
        }
        /// <summary>
        /// Pairs a listing entry with a name for one level of the listing; kind defaults to ERR,
        /// and info_flg is taken from the dir_info_flg argument.
        /// </summary>
        public class Level_File_Data
        {
            public string level_file_name = string.Empty;
            public File_Data file_data;
            public File_Data.KIND kind = File_Data.KIND.ERR;
            public bool info_flg;

            public Level_File_Data(File_Data file_data, string level_file_name, File_Data.KIND kind, bool dir_info_flg)
            {
                this.file_data = file_data;
                this.level_file_name = level_file_name;
                this.kind = kind;
                this.info_flg = dir_info_flg;
            }
        }


        /// <summary>
        /// Each UnZip operation overwrites this with unit_anal of its total size before it primes
        /// the progress display.
        /// </summary>
        public static int progress_unit = 1000;                                 //ステータスバーの単位（単位が取得したファイルサイズ以下の場合にゼロ割になるのを防ぐため）
        public static ProgressBar progress_bar = null;                          //ステータスバー（ProgressBar）                           
        public static Label state_label = null;                                 //ステータス情報（Label）
        public static System.ComponentModel.BackgroundWorker bgWorker = null;   //BackGroundWorkerの情報を取得する
        public static System.ComponentModel.DoWorkEventArgs dowork_event = null;
        public static IntPtr hwnd = IntPtr.Zero;                                //親のハンドル情報を取得

        partial class UnZip : IDisposable
        {
            /// <summary>
            /// Supplies dll_file_name, which is part of the exec_data key and appears in the
            /// password prompt and the status label.
            /// </summary>
            Compress_Data.Dll_Data dll_data;
            private string arc_path = string.Empty;
            /// <summary>
            /// Null until read runs. read replaces it with a new list on each real read, and
            /// Dispose clears it and sets it back to null.
            /// </summary>
            public List<File_Data> file_data;
            /// <summary>
            /// Set once file_data holds a complete listing, from the cache or the archive.
            /// </summary>
            private bool read_end_flg = false;

            /// <summary>
            /// Part of the exec_data key; it must stay the same between the add in the constructor
            /// and the delete in Dispose.
            /// </summary>
            private Comp_Kind kind = Comp_Kind.non;
            /// <summary>
            /// Creating the object registers the run in exec_data right away, so each instance
            /// needs a later Dispose or finalization to remove that entry.
            /// </summary>
            public UnZip(Compress_Data.Dll_Data dll_data, Comp_Kind kind, string arc_path)
            {
                this.arc_path = arc_path;
                this.dll_data = dll_data;
                this.kind = kind;
                exec_data.add(dll_data.dll_file_name, kind, arc_path);
            }
            /// <summary>
            /// A fallback only: Dispose suppresses finalization, so an object disposed by hand
            /// never reaches this.
            /// </summary>
            ~UnZip()
            {
                Dispose();
            }
            public void Dispose()
            {
                exec_data.delete(dll_data.dll_file_name, kind, arc_path);
                if (file_data != null)
                {
                    file_data.Clear();
                    file_data = null;
                }
                // The finalizer would delete the registration a second time.
                GC.SuppressFinalize(this);
            }
            /// <summary>
            /// Returns true straight away when a complete listing is held. Otherwise it starts a
            /// fresh list, asks common_compress.get_cash_data for a cached listing of arc_path, and
            /// only when that fails opens the archive and reads every entry. An exception leaves
            /// read_end_flg false and returns false, with the message added to err_msg.
            /// </summary>
            public bool read()
            {
                bool ret = false;

                // A complete list means the archive was already listed, and read() returns at once
                // without reopening it. After a failed read the archive is listed again.
                if(file_data != null && read_end_flg)
                {
                    return true;
                }

                // A new list drops any partial result left by an earlier failed read before the
                // cache lookup, which may replace it through the ref argument.
                file_data = new List<File_Data>();

                if(common_compress.get_cash_data(arc_path,ref file_data))
                {
                    read_end_flg = true;
                    return true;
                }
                try
                {
                    using (ZipArchive arc = ZipFile.OpenRead(arc_path))
                    {
                        foreach (ZipArchiveEntry entry in arc.Entries)
                        {
                            File_Data.KIND kind = File_Data.KIND.FILE;
                            // The name stored in File_Data and tested just below is the form
                            // returned by common_path.dir_sep_char_change, the same form uncomp
                            // and delete later compare against.
                            string entry_name = common_path.dir_sep_char_change(entry.FullName);

                            if (entry_name.EndsWith(Path.DirectorySeparatorChar.ToString()))//ディレクトリ
                            {
                                kind = File_Data.KIND.DIR;
                            }
                            // DateTimeOffset.DateTime keeps the entry's clock time and drops its
                            // offset; the ratio is left at -1 because it is not computed here.
                            file_data.Add(new File_Data(entry_name, entry.LastWriteTime.DateTime, entry.Length, entry.CompressedLength, -1,kind));

                        }
                        ret = true;
                        read_end_flg = true;
                    }

                }
                catch (Exception ex)
                {
                    common_compress.err_msg = common_compress.err_msg + ex.Message + "\n";
                }
                return ret;
            }

            /// <summary>
            /// Extracts the entries that target_judge selects for target_name_list under arc_base
            /// into dest_dir, recording results in s_data when it is given. A cancel or a parent
            /// directory that cannot be created returns false at once. An entry outside dest_dir,
            /// or one that throws, adds a message, sets the result false and moves on to the next
            /// entry.
            /// </summary>
            public bool uncomp(List<string> target_name_list, string arc_base, string dest_dir, common_file.Success_Data s_data)
            {
                bool ret = true;

                // ZipArchive has no password support, so the user may go on without a password;
                // choosing Cancel sets canceled_flg and returns before anything is read.
                if(common_compress.uncomp_password_flg == true)
                {
                    string info = "「" + dll_data.dll_file_name + "」は、パスワードには対応しておりません。パスワード無しで継続しますか？\n\n※パスワードを使用する場合は他のDLLを使用してください。\n";
                    if (System.Windows.Forms.DialogResult.Cancel == System.Windows.Forms.MessageBox.Show(info, "パスワード", MessageBoxButtons.OKCancel))
                    {
                        common_compress.canceled_flg = true;
                        return false;
                    }
                }
                try
                {
                    // Only a null list triggers read here; a list that read left half-filled after
                    // an exception is used as it is.
                    if (this.file_data == null)
                    {
                        if (this.read() == false)
                        {
                            return false;
                        }
                    }

                    long total_size = common_compress.uncomp_target_total_size(this.file_data, target_name_list, arc_base);

                    common_compress.progress_unit = unit_anal(total_size);
                    // Adding 1 keeps the first argument above zero even when nothing is selected:
                    // a total_size of 0 passes 1.
                    common_compress.state_disp_progress(total_size + 1, 1, -1, common_compress.progress_unit);

                    using (ZipArchive arc = ZipFile.OpenRead(arc_path))
                    {
                        foreach (ZipArchiveEntry entry in arc.Entries)
                        {
                            // Checked before each entry. Returning inside the using block still
                            // disposes the archive, and files extracted so far stay on disk.
                            if (common_compress.cancel_check() == true)
                            {
                                return false;
                            }
                            string entry_name = common_path.dir_sep_char_change(entry.FullName);

                            if (common_compress.target_judge(target_name_list, arc_base, entry_name))  //指定されたファイル
                            {

                                //解凍前のファイルサイズ情報を減算するために、解凍前にファイルサイズを取っておく。
                                common_compress.File_Data f_data = common_compress.get_f_data(file_data, entry_name);

                                try
                                {
                                    string dest_path = common_path.common_dir_add(dest_dir, entry_name);
                                    // Entry names containing .. segments or rooted paths can
                                    // resolve outside dest_dir. Such an entry is not written; it
                                    // adds a message and sets the result false, and extraction
                                    // goes on with the next entry.
                                    if (is_inside_dir(dest_dir, dest_path) == false)
                                    {
                                        common_compress.err_msg += "展開先「" + dest_path + "」が解凍先ディレクトリの外を指しています。\n";
                                        ret = false;
                                        continue;
                                    }
                                    // Three outcomes are handled: Cancel stops the whole run with
                                    // canceled_flg set, Skip goes to the next entry, and any other
                                    // value goes on to write the entry.
                                    common_compress.OverWriteKind over_write = common_compress.overwrite_check_and_backup(dest_path, f_data, s_data);
                                    if (over_write == common_compress.OverWriteKind.Cancel)
                                    {
                                        common_compress.canceled_flg = true;
                                        return false;
                                    }
                                    if (over_write == common_compress.OverWriteKind.Skip)
                                    {
                                        continue;
                                    }

                                    //親が無い場合には生成
                                    if (common_file.parent_dir_make(dest_path, s_data) == false)
                                    {
                                        // Unlike a failure inside one entry, this returns false at
                                        // once, so no later entry is extracted.
                                        common_compress.err_msg += "展開先「" + common_path.get_parent_path(dest_path) + "」が生成できませんでした。\n";
                                        return false;
                                    }

                                    common_compress.state_disp_label(Comp_Kind.uncomp, arc_path, dll_data.dll_file_name, entry_name, dest_dir);

                                    // Directory entries are created with Directory APIs instead of
                                    // being extracted, then given the entry's time; a failure adds
                                    // a message and goes to the next entry.
                                    if (entry_name.EndsWith(Path.DirectorySeparatorChar.ToString()))//ディレクトリ
                                    {
                                        try
                                        {
                                            DirectoryInfo dir_info = new DirectoryInfo(dest_path);
                                            if (dir_info.Exists == false)
                                            {
                                                dir_info.Create();
                                            }
                                            dir_info.LastWriteTime = entry.LastWriteTime.DateTime;
                                        }
                                        catch (Exception ex)
                                        {
                                            common_compress.err_msg += "ディレクトリ「" + dest_path + "」生成に失敗（" + ex.Message + "）\n";
                                            continue;
                                        }
                                    }
                                    else
                                    {
                                        // ExtractToFile without the overwrite argument throws when
                                        // dest_path already exists; the catch below records that
                                        // in err_msg and sets the result false.
                                        entry.ExtractToFile(dest_path);
                                    }

                                    //解凍先ファイル情報を取得する
                                    if (s_data != null)
                                    {
                                        if (File.Exists(dest_path))
                                        {
                                            s_data.Add(common_file.Ctrl_Kind.uncomp, arc_path, dest_path, false, false);
                                        }
                                        else if (Directory.Exists(dest_path))
                                        {
                                            s_data.Add(common_file.Ctrl_Kind.uncomp, arc_path, dest_path, true, false);
                                        }
                                        else
                                        {
                                            common_compress.err_msg += "解凍したはずの「" + entry_name + "」が存在しない。\n";
                                            continue;
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Only this entry fails; the loop continues with the next one.
                                    common_compress.err_msg += ex.Message + "\n";
                                    ret = false;
                                }
                                finally
                                {
                                    // The finally block also runs on continue and on return, so
                                    // skipped, failed and cancelled entries still advance the
                                    // progress by their listed size, as long as that size is above
                                    // zero.
                                    if (f_data != null && f_data.file_size > 0)
                                    {
                                        //バイトを解放
                                        common_compress.state_disp_progress(-1, -1, f_data.file_size, common_compress.progress_unit);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Catches failures outside a single entry, such as the archive failing to open
                    // or the listing failing.
                    common_compress.err_msg += ex.Message + "\n";
                    ret = false;
                }
                return ret;
            }
            /// <summary>
            /// Both paths are made absolute and base gets a trailing separator. With base C:\out,
            /// C:\out\a\..\..\x becomes C:\x and fails, and C:\outside\f fails because it does not
            /// start with C:\out\. The path C:\out itself passes through the equality test. An
            /// empty base means the current directory, and both comparisons ignore case.
            /// </summary>
            private static bool is_inside_dir(string base_dir, string path)
            {
                string sep = Path.DirectorySeparatorChar.ToString();
                string base_full = Path.GetFullPath(string.IsNullOrEmpty(base_dir) ? "." : base_dir);
                if (!base_full.EndsWith(sep))
                {
                    base_full += sep;
                }
                string full = Path.GetFullPath(path);
                if (!full.EndsWith(sep) && string.Equals(full + sep, base_full, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
                return full.StartsWith(base_full, StringComparison.OrdinalIgnoreCase);
            }
            /// <summary>
            /// Creates a new archive at arc_path from src_path_list. Paths are made relative to
            /// their common directory, and every file and directory entry is written with '/'
            /// separators and optimal compression. s_data records the archive once all entries are
            /// written.
            /// </summary>
            public bool comp(List<string> src_path_list, string path_base, common_file.Success_Data s_data)
            {
                bool ret = true;
                // err_msg is passed by ref and may be added to here. The test below rejects any
                // text in err_msg, including text left over from an earlier operation, so err_msg
                // must be empty before comp is called.
                string common_dir = common_path.get_common_dir(src_path_list, path_base, ref err_msg, true);

                if (err_msg != string.Empty)
                {
                    return false;
                }
                // The expanded list holds paths relative to common_dir; a null result ends the run
                // with a message before anything is written.
                List<string> src_path_list_expand = common_path.common_dir_delete_dir_expand(src_path_list, path_base, common_dir, true, false, true);
                if (src_path_list_expand == null)
                {
                    common_compress.err_msg += "ZIP圧縮でディレクトリ内のファイルのパスの取得に失敗\n";
                    return false;
                }
                if (common_compress.comp_password_flg == true)
                {
                    string info = "「" + dll_data.dll_file_name + "」は、パスワードには対応しておりません。パスワード無しで継続しますか？\n\n※パスワードを使用する場合は他のDLLを使用してください。\n";
                    if (System.Windows.Forms.DialogResult.Cancel == System.Windows.Forms.MessageBox.Show(info, "パスワード", MessageBoxButtons.OKCancel))
                    {
                        common_compress.canceled_flg = true;
                        return false;
                    }
                }

                // The total is taken from the original list given by the caller, not from the
                // expanded one, and it sets the progress scale.
                long total_size = common_file.get_list_file_size(src_path_list, path_base);

                common_compress.progress_unit = unit_anal(total_size);
                common_compress.state_disp_progress(total_size + 1, 1, -1, common_compress.progress_unit);
                try
                {
                    // ZipArchiveMode.Create opens the file with FileMode.CreateNew, so an existing
                    // arc_path throws; the catch turns that into a message and a false result.
                    using (ZipArchive arc = ZipFile.Open(arc_path, ZipArchiveMode.Create))
                    {
                        foreach (string src in src_path_list_expand)
                        {
                            // A cancel returns from inside the using block, so the archive is
                            // still disposed and keeps the entries written up to that point.
                            if (common_compress.cancel_check() == true)
                            {
                                return false;
                            }
                            string src_path = common_path.common_dir_add(common_dir, src);
                            common_compress.state_disp_label(Comp_Kind.comp, arc_path, dll_data.dll_file_name, src_path, src);
                            if (Directory.Exists(src_path))
                            {
                                // ZIP entry names use '/', and directories need a trailing '/' so
                                // that read later marks them as DIR once the separator has been
                                // converted back.
                                string entry_name = src.Replace(Path.DirectorySeparatorChar, '/');
                                if (!entry_name.EndsWith("/"))
                                {
                                    entry_name += "/";
                                }
                                ZipArchiveEntry entry = arc.CreateEntry(entry_name);
                                DirectoryInfo dir_info = new DirectoryInfo(src_path);
                                entry.LastWriteTime = dir_info.LastWriteTime;

                            }
                            else
                            {
                                arc.CreateEntryFromFile(src_path, src.Replace(Path.DirectorySeparatorChar, '/'), CompressionLevel.Optimal);
                            }
                            // Progress advances by each file's size as returned by
                            // common_file.get_size, the same measure the total was built from.
                            common_compress.state_disp_progress(-1, -1, common_file.get_size(src_path), common_compress.progress_unit);
                        }
                        if (s_data != null)
                        {
                            // Recorded inside the using block, that is, before the archive is
                            // disposed and flushed to disk.
                            s_data.Add(common_file.Ctrl_Kind.comp, string.Empty, arc_path, false, false);
                        }
                    }
                }
                catch (Exception ex)
                {
                    common_compress.err_msg += ex.Message + "\n";
                    ret = false;

                }
                return ret;
            }
            /// <summary>
            /// Removes del_list targets from the archive in Update mode. A target ending in '/'
            /// removes every entry that target_judge matches; any other target removes the one
            /// entry with exactly that name, and a missing name adds a message and sets the result
            /// false. ZipArchive saves the changes on dispose, so deletions made before a cancel or
            /// an exception are kept.
            /// </summary>
            public bool delete(string arc_base, List<string> del_list, common_file.Success_Data s_data)
            {
                bool ret = true;

                if (this.file_data == null)
                {
                    // The result of read is not checked; the size and directory lookups below then
                    // use whatever listing file_data holds.
                    this.read();
                }

                try
                {
                    long total_size = common_compress.uncomp_target_total_size(this.file_data, del_list, arc_base);

                    common_compress.progress_unit = unit_anal(total_size);
                    common_compress.state_disp_progress(total_size + 1, 1, -1, common_compress.progress_unit);

                    using (ZipArchive arc = ZipFile.Open(arc_path, ZipArchiveMode.Update))
                    {
                        foreach (string target in del_list)
                        {
                            // The target is joined to arc_base and converted to '/', the separator
                            // used in ZIP entry names and by GetEntry.
                            string del_path = common_path.common_dir_add(arc_base, target).Replace(Path.DirectorySeparatorChar, '/');
                            if (del_path.EndsWith("/"))
                            {
                                // i is advanced only when nothing was deleted, because Delete
                                // removes the entry from Entries and shifts the rest down. For
                                // entries d/, d/a and x with target d/, index 0 is deleted twice,
                                // then x stays at index 0, fails the test, and i becomes 1, ending
                                // the loop.
                                for (int i = 0; i < arc.Entries.Count;)
                                {
                                    ZipArchiveEntry entry = arc.Entries[i];
                                    if (common_compress.cancel_check() == true)
                                    {
                                        return false;
                                    }
                                    string entry_name = common_path.dir_sep_char_change(entry.FullName);

                                    if (common_compress.target_judge(target, arc_base, entry_name))  //指定されたファイル
                                    {
                                        common_compress.state_disp_label(common_compress.Comp_Kind.delete, arc_path, dll_data.dll_file_name, entry_name, string.Empty);
                                        entry.Delete();
                                        if (s_data != null)
                                        {
                                            s_data.Add(common_file.Ctrl_Kind.comp_del, entry_name, string.Empty, common_compress.dir_exists(file_data, entry_name), false, arc_path);
                                        }
                                        // Progress for each removed entry is the listed size found
                                        // for that one name.
                                        common_compress.state_disp_progress(-1, -1, common_compress.uncomp_target_total_size(this.file_data, entry_name), common_compress.progress_unit);
                                        continue;
                                    }
                                    i++;
                                }
                            }
                            else
                            {
                                // The converted name is the form used by the label, s_data and the
                                // listing lookups, while del_path keeps '/' for GetEntry.
                                string target_path = common_path.dir_sep_char_change(del_path);
                                common_compress.state_disp_label(common_compress.Comp_Kind.delete, arc_path, dll_data.dll_file_name, target_path, string.Empty);
                                ZipArchiveEntry entry = arc.GetEntry(del_path);
                                if (entry == null)
                                {
                                    common_compress.err_msg += "削除対象「" + del_path + "」が見つからない";
                                    ret = false;
                                }
                                else
                                {
                                    entry.Delete();
                                    if (s_data != null)
                                    {
                                        s_data.Add(common_file.Ctrl_Kind.comp_del, target_path, string.Empty, common_compress.dir_exists(file_data, target_path), false, arc_path);
                                    }
                                }
                                // Progress advances by the listed size of the target whether or
                                // not it was found.
                                common_compress.state_disp_progress(-1, -1, common_compress.uncomp_target_total_size(this.file_data, target_path), common_compress.progress_unit);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    common_compress.err_msg += ex.Message + "\n";
                    ret = false;
                }
                return ret;
            }
            /// <summary>
            /// Adds files and folders from add_path_list into the existing archive under arc_dir,
            /// taking each one relative to the common directory of the list. Each added item is
            /// recorded in s_data with its source path, its path inside the archive and whether it
            /// is a directory.
            /// </summary>
            public bool add(string arc_dir, List<string> add_path_list, string path_base, common_file.Success_Data s_data)
            {
                bool ret = true;
                if (this.file_data == null)
                {
                    this.read();
                }

                try
                {

                    // Unlike comp, the err_msg text that this call may add is not tested, so the
                    // add goes ahead regardless.
                    string src_dir = common_path.get_common_dir(add_path_list, path_base, ref common_compress.err_msg, true);
                    long total_size = common_file.get_list_file_size(add_path_list, path_base);
                    common_compress.progress_unit = unit_anal(total_size);
                    common_compress.state_disp_progress(total_size + 1, 1, -1, common_compress.progress_unit);

                    using (ZipArchive arc = ZipFile.Open(arc_path, ZipArchiveMode.Update))
                    {
                        List<string> src_path_list_expand = common_path.common_dir_delete_dir_expand(add_path_list, path_base, src_dir, true, false, true);
                        foreach (string add_src in src_path_list_expand)
                        {
                            string add_src_path = common_path.common_dir_add(src_dir, add_src);
                            // The path inside the archive is arc_dir joined with the relative
                            // path; it is then converted to '/' to form the entry name.
                            string add_src_base = common_path.common_dir_add(arc_dir, add_src);
                            string entry_name = add_src_base.Replace(Path.DirectorySeparatorChar, '/');
                            if (common_compress.cancel_check() == true)
                            {
                                return false;
                            }
                            common_compress.state_disp_label(common_compress.Comp_Kind.add, arc_path, dll_data.dll_file_name, add_src_path, add_src_base);
                            if (Directory.Exists(add_src_path))
                            {
                                // A trailing '/' marks the entry as a directory, which read
                                // depends on; no time is set on these directory entries.
                                if (!entry_name.EndsWith("/"))
                                {
                                    entry_name += "/";
                                }
                                arc.CreateEntry(entry_name);
                            }
                            else
                            {
                                arc.CreateEntryFromFile(add_src_path, entry_name, CompressionLevel.Optimal);
                            }
                            // Progress advances by each source's size from common_file.get_size,
                            // the same measure as the total.
                            common_compress.state_disp_progress(-1, -1, common_file.get_size(add_src_path), common_compress.progress_unit);
                            if (s_data != null)
                            {
                                s_data.Add(common_file.Ctrl_Kind.comp_add, add_src_path, add_src_base, Directory.Exists(add_src_path), false, arc_path);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    common_compress.err_msg += ex.Message + "\n";
                    ret = false;
                }
                return ret;
            }

        }

        private static string before_exec_param = null;
        private static Compress_Data.Ext_Data before_exec_ext_data = null;
        private static Para_Kind_Index before_exec_index = Para_Kind_Index.err;

        private static bool all_overwrite_flg = false;
        private static bool all_skip_flg = false;
        /// <summary>
        /// Six labels: information, compress, extract, add, delete, rename.
        /// </summary>
        public static string[] Comp_Kind_Str = new string[] { "情報取得", "圧縮", "解凍", "追加", "削除", "名前変更" };
        /// <summary>
        /// Four retry labels: none, low, medium, high.
        /// </summary>
        public static string[] retry_level_str_list = new string[] { "無し", "低", "中", "高" };
        private static Compress_Data comp_data = null;

        public static common_cash data_cash = new common_cash(5000, 100);

        /// <summary>
        /// Six descriptions: full extract, individual extract, compress, add, delete, rename.
        /// </summary>
        private static string[] Para_Kind_Description = new string[] {
            "全解凍", "個別解凍", "圧縮", "追加", "削除", "名前変更",
        };
        /// <summary>
        /// Eighteen placeholder tokens; Para_Name_Description below holds the description for each
        /// token at the same index, so the two arrays must be edited together.
        /// </summary>
        private static string[] Para_Name_str = new string[] {
            "[ARC]",
            "[DEST_DIR]",
            "[DEST_DIR_S]",
            "[TARGET]",
            "[TARGET_S]",
            "[TARGET_AST]",
            "[TARGET_AST_AST]",
            "[PATH_BASE]",
            "[PATH_BASE_S]",
            "[PATH]",
            "[PATH_S]",
            "[PATH_AST]",
            "[PATH_AST_AST]",
            "[PASSWORD]",
            "[ARC_BASE]",
            "[ARC_BASE_S]",
            "[SRC]",
            "[DEST]"
        };
        /// <summary>
        /// Each pair maps the token on the left to the token on the right; every right-hand token
        /// also appears in Para_Name_str.
        /// </summary>
        private static string[][] Para_Name_Change = new string[][] {
            new string[] { "[RELATIVE]","[PATH_BASE_S]"},
            new string[] { "[R_TARGET]","[PATH]"},
            new string[] { "[R_TARGET_AST]","[PATH_AST]"},
            new string[] { "[R_TARGET_AST_AST]","[PATH_AST_AST]" },
        };
        /// <summary>
        /// Index-aligned with Para_Name_str. The prefix in brackets names the operations a token
        /// applies to, and the password token notes that it is removed, together with its switch,
        /// when no password is used.
        /// </summary>
        private static string[] Para_Name_Description = new string[] {
            "(全)圧縮ファイルパス",
            "(解)出力先ディレクトリパス（/無し）",
            "(解)出力先ディレクトリパス（/有り）",
            "(解・削)解凍対象の圧縮ファイル内のパス",
            "(解・削)解凍対象の圧縮ファイル内のパス（ディレクトリの場合に/を付加）",
            "(解・削)解凍対象の圧縮ファイル内のパス（ディレクトリの場合に/*を付加）",
            "(解・削)解凍対象の圧縮ファイル内のパス（ディレクトリの場合に/*.*を付加）",
            "(圧・追)圧縮対象の基準ディレクトリパス",
            "(圧・追)圧縮対象の基準ディレクトリパス（/を付加）",
            "(圧・追)圧縮対象のパス",
            "(圧・追)圧縮対象のパス（ディレクトリの場合に/を付加）",
            "(圧・追)圧縮対象のパス（ディレクトリの場合に/*を付加）",
            "(圧・追)圧縮対象のパス（ディレクトリの場合に/*.*を付加）",
            "(全)パスワードの指定（使用しない場合はスイッチを含め自動削除）",
            "(追)圧縮ファイル内の基準ディレクトリ",
            "(追)圧縮ファイル内の基準ディレクトリ（/を付加）",
            "(変)元の名前",
            "(変)変更後の名前"
        };

    }
}
