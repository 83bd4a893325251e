/*
 * Windows drive helpers for the program: existence and media checks with a timeout that falls back
 * to short-lived caches, mapping a stored drive identity (disk serial plus partition, or volume
 * label) to a current drive letter, and deciding and performing eject, format, mount, unmount and
 * autorun actions. The three common_cash instances, err_msg, time_out and the two delegates are
 * static and shared by every caller. Exists and InMedia_IsReady write the caches from pool
 * threads, and get_cdrom_info writes CD-ROM data to Hard_data. Failing methods put their text in
 * err_msg for the caller to show. init_proc should run before mounting, unmounting or formatting
 * if the caller wants progress text or a refresh; until it runs, those notifications are skipped.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Collections.Generic;
using System.Management;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace SelbeZa
{
    /// <summary>
    /// Every member is static, so all callers share one set of caches, one err_msg, one time_out
    /// and one pair of callbacks; a later call overwrites err_msg, so read it straight after the
    /// call that failed.
    /// </summary>
    class common_drive
    {
        // SHFormatDrive()定数定義
        const int SHFMT_ID_DEFAULT = 0xFFFF;
        const uint SHFMT_ERROR = 0xFFFFFFFF;
        const uint SHFMT_CANCEL = 0xFFFFFFFE;
        const uint SHFMT_NOFORMAT = 0xFFFFFFFD;
        const int SHFMT_OPT_ZERO = 0;
        const int SHFMT_OPT_FULL = 1;

        // SHObjectProperties()定数定義
        const uint SHOP_PRINTERNAME = 0x00000001;
        /// <summary>
        /// This is the object-type value property_dialog passes to SHObjectProperties, telling the
        /// shell that the object name is a file system path.
        /// </summary>
        const uint SHOP_FILEPATH = 0x00000002;
        const uint SHOP_VOLUMEGUID = 0x00000004;


        /// <summary>
        /// 更新delegate
        /// </summary>
        /// <param name="path">渡すパス</param>
        /// <returns>成功フラグ</returns>
        public delegate bool Update_Callback(string path);

        /// <summary>
        /// Only format_proc invokes this, after SHFormatDrive returns, passing the drive root
        /// cleaned by common_path.path_clean. It stays null until init_proc assigns it, and then
        /// the refresh is skipped.
        /// </summary>
        static Update_Callback update_callBack = null;

        /// <summary>
        /// 更新用外出しプロシージャー
        /// </summary>
        /// <param name="update">更新デリゲート</param>
        /// <param name="label_set">状況設定デリゲート</param>
        public static void init_proc(Update_Callback update, SetLabelDelegate label_set)
        {
            // Both delegates are replaced on each call, so the last caller's handlers win. Passing
            // null turns the matching notifications off, because every use first checks for null.
            update_callBack = update;
            state_label_set = label_set;
        }

        /// <summary>
        /// CDプロパティのデリゲートの参照の型
        /// </summary>
        /// <param name="text">表示するテキスト文字列</param>
        public delegate void SetLabelDelegate(string text);

        /// <summary>
        /// CDプロパティを使用する場合のデリゲートメソッド
        /// </summary>
        static SetLabelDelegate state_label_set = null;

        /// <summary>
        /// エラーメッセージ
        /// </summary>
        public static string err_msg = string.Empty;

        /// <summary>
        /// ドライブ&ファイル存在チェックキャッシュ
        /// </summary>
        static common_cash Exist_data = new common_cash(5000, 100);

        /// <summary>
        /// ドライブ状態キャッシュ
        /// </summary>
        static common_cash Drive_data = new common_cash(5000, 100);

        /// <summary>
        /// ドライブシリアルナンバーキャッシュ
        /// </summary>
        static common_cash Hard_data = new common_cash(60000, 100);

        /// <summary>
        /// ハード情報キャッシュデータ
        /// </summary>
        private class Hard_Info
        {
            /// <summary>
            /// One Hard_data entry per CD-ROM drive letter, filled by get_cdrom_info: inter_face is
            /// the WMI DeviceID up to its first backslash, and name is the WMI Name property.
            /// </summary>
            public string inter_face;
            public string name;

            public Hard_Info(string inter_face, string name)
            {
                this.inter_face = inter_face;
                this.name = name;
            }
        }

        /// <summary>
        /// 存在チェックキャッシュデータ
        /// </summary>
        private class Exists_Info
        {
            /// <summary>
            /// Exists and InMedia_IsReady use one instance both as the worker task's result holder
            /// and as the cached value. dir_flg records which kind of check produced exists, but
            /// the readers in this file only look at exists.
            /// </summary>
            public bool dir_flg;
            public bool exists;
        }

        /// <summary>
        /// Asks each of the three caches to drop expired entries. Nothing else in this file calls
        /// expire_delete, so entries are only pruned when this runs.
        /// </summary>
        public static void exists_expire()
        {
            Exist_data.expire_delete();
            Drive_data.expire_delete();
            Hard_data.expire_delete();
        }

        /// <summary>
        /// タイムアウト
        /// </summary>
        public static int time_out = 1000;


        /// <summary>
        /// 指定パスのファイル（ディレクトリ）存在チェック
        /// </summary>
        /// <param name="path">指定パス</param>
        /// <param name="dir_flg">ディレクトリチェック</param>
        /// <returns>チェック結果</returns>
        public static bool Exists(string path, bool dir_flg)
        {
            // Runs the file or directory check on a pool task and waits at most time_out
            // milliseconds. If the task finishes, the fresh answer is returned and has already
            // been cached under path. If the wait times out, for example on an unresponsive
            // network share, the last cached answer for that path is returned, or false when there
            // is none. Any exception also gives false.
            common_drive.Exists_Info info;
            bool ret = false;
            try
            {
                info = new common_drive.Exists_Info();

                // On a timeout the task is not cancelled. It keeps running and still stores its
                // result in Exist_data when the file system call returns, so a later call can use
                // that cached value.
                if (Task.Run(() =>
                {
                    if (dir_flg)
                    {
                        info.dir_flg = true;
                        info.exists = System.IO.Directory.Exists(path);
                    }
                    else
                    {
                        info.dir_flg = false;
                        info.exists = System.IO.File.Exists(path);
                    }
                    Exist_data.set_item(path, info, 0);
                }
                ).Wait(time_out))
                {
                    // info is the same object the task filled, so after a successful Wait it holds
                    // the task's result.
                    ret = info.exists;
                }
                else
                {
                    // get_data is called with true and is followed by protect_rel on the same key
                    // once the value has been read. InMedia_IsReady uses the same pairing, while
                    // get_cdrom_info calls get_data with false and releases nothing. protect_rel
                    // is skipped when no entry was found.
                    common_drive.Exists_Info cash = (common_drive.Exists_Info)Exist_data.get_data(path, true);
                    if (cash != null)
                    {
                        ret = cash.exists;
                        Exist_data.protect_rel(path);
                    }
                }
            }
            catch
            {
            }
            return ret;
        }

        /// <summary>
        /// 状態取得
        /// </summary>
        /// <param name="drive_info">ドライブ情報</param>
        /// <param name="media_flg">メディア有無チェック</param>
        /// <returns>チェック結果</returns>
        public static bool InMedia_IsReady(System.IO.DriveInfo drive_info, bool media_flg)
        {
            // Uses the same timeout-and-cache pattern as Exists, keyed by the drive's Name (for
            // example "E:\") in Drive_data. With media_flg the answer comes from the InMedia
            // extension on DriveInfo, otherwise from IsReady. Both kinds of check share one key
            // per drive, so a timed-out call returns whichever kind ran last for that drive.
            bool ret = false;
            common_drive.Exists_Info info = new common_drive.Exists_Info();
            try
            {
                if(Task.Run(() =>
                {
                    System.IO.DriveInfo d = drive_info;
                    if (media_flg)
                    {
                        info.dir_flg = true;
                        info.exists = d.InMedia();
                    }
                    else
                    {
                        info.dir_flg = false;
                        info.exists = d.IsReady;
                    }
                    Drive_data.set_item(d.Name, info, 0);
                }
                ).Wait(time_out))
                {
                    ret = info.exists;
                }
                else
                {
                    // A null drive_info makes the task fault. Wait rethrows the fault, and the
                    // empty catch turns it into false.
                    common_drive.Exists_Info cash = (common_drive.Exists_Info)Drive_data.get_data(drive_info.Name, true);
                    if (cash != null)
                    {
                        ret = cash.exists;
                        Drive_data.protect_rel(drive_info.Name);
                    }
                }
            }
            catch
            {
            }
            return ret;
        }
        /// <summary>
        /// ドライブ存在チェック
        /// </summary>
        /// <param name="drive_path">ドライブ指定パス</param>
        /// <returns>チェック結果</returns>
        public static bool drive_exists(string drive_path)
        {
            // Compares drive_path with each root from GetLogicalDrives (such as "C:\") using
            // common_path.path_equals, so the caller must pass a form that path_equals treats as
            // equal to the root. An exception gives false.
            bool ret = false;
            try
            {
                string[] LogicalDrives = System.Environment.GetLogicalDrives();
                for (int i = 0; i < LogicalDrives.Length; i++)
                {
                    if (common_path.path_equals(LogicalDrives[i], drive_path))
                    {
                        ret = true;
                        break;
                    }
                }
            }
            catch
            {
            }
            return ret;
        }

        public enum ID_Kind { non, serial, volume };

        /// <summary>
        /// The array order must match ID_Kind, because get_id_kind casts the found index straight
        /// to the enum.
        /// </summary>
        public static string[] ID_Kind_str = new string[] { "", "serial", "volume" };

        /// <summary>
        /// ドライブID種別取得
        /// </summary>
        /// <param name="id_str">ID文字列</param>
        /// <returns>ドライブID種別</returns>
        public static ID_Kind get_id_kind(string id_str)
        {
            ID_Kind ret = ID_Kind.non;
            // Array.IndexOf uses exact, case-sensitive equality. For example, "serial" is found at
            // 1 and becomes ID_Kind.serial, while "Serial", any unknown text or null gives -1 and
            // stays non.
            int i = Array.IndexOf(ID_Kind_str, id_str);
            if (i != -1)
            {
                ret = (ID_Kind)i;
            }
            return ret;
        }

        /// <summary>
        /// ドライブ存在チェック
        /// </summary>
        /// <param name="kind">ドライブ種別</param>
        /// <param name="path">パス</param>
        /// <param name="id">ドライブID</param>
        /// <param name="partition_no">パーティション番号</param>
        /// <returns>チェック結果</returns>
        public static bool drive_exists(ID_Kind kind, string path, string id, string partition_no)
        {
            // This only tests whether drive_path_change resolves a path. For serial and volume
            // kinds, exceptions from that lookup reach the caller with err_msg already set.
            string ret_path = drive_path_change(kind, path, id, partition_no);

            if (ret_path != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// パスチェック
        /// </summary>
        /// <param name="kind">ドライブ種別</param>
        /// <param name="path">パス</param>
        /// <param name="id">ドライブID</param>
        /// <param name="partition_no">パーティション番号</param>
        /// <returns>存在パス</returns>
        public static string drive_path_change(ID_Kind kind, string path, string id, string partition_no)
        {
            // Maps a stored path to the drive where it now lives. For serial, each logical drive's
            // disk serial and partition come from WMI, and the first drive whose trimmed serial
            // equals the trimmed id supplies the letter, provided its partition matches or
            // partition_no is empty. For volume, a drive whose label matches and whose rewritten
            // path is an existing directory wins; otherwise the first label match is used. For
            // non, the path is returned unchanged, or null when it is empty.
            string ret_path = null;

            if (kind == ID_Kind.serial)
            {
                try
                {
                    string serial;
                    string partition;
                    // Drives are tried in GetLogicalDrives order, and each one costs a full WMI
                    // walk in get_serial_and_partition.
                    foreach (string LogicalDrive in System.Environment.GetLogicalDrives())
                    {
                        if (get_serial_and_partition(LogicalDrive, out serial, out partition))
                        {
                            if (serial != null && serial.Trim() == id.Trim())
                            {
                                // An empty or null partition_no accepts any partition on the
                                // matching disk, so the first such drive letter wins.
                                if (string.IsNullOrEmpty(partition_no) || partition_no == partition)
                                {
                                    // Joins the found drive's first two characters with path minus
                                    // its own first two. For example, "D:\work\a" on a disk now
                                    // mounted at F:\ becomes "F:\work\a". path must therefore
                                    // begin with a two-character drive prefix, or Substring throws
                                    // and the exception is rethrown below.
                                    ret_path = LogicalDrive.Substring(0, 2) + path.Substring(2);
                                    break;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // err_msg is filled before rethrowing, so a caller that catches the exception
                    // can show the reason; the bare throw keeps the original exception and stack.
                    err_msg = "シリアル番号取得時にエラーが発生しました。\n" + ex.Message;
                    throw;
                }
            }
            else if (kind == ID_Kind.volume)
            {
                try
                {
                    DriveInfo drive_info;
                    string root = null;
                    foreach (string Drive in System.Environment.GetLogicalDrives())
                    {
                        // The DriveInfo is built from the letter alone (for example "E"). Drives
                        // that are not ready are skipped, because VolumeLabel is only read from
                        // ready drives.
                        drive_info = new System.IO.DriveInfo(Drive.Substring(0, 1));
                        if (drive_info != null && drive_info.IsReady)
                        {
                            if (id == drive_info.VolumeLabel)
                            {
                                string cpath = Drive.Substring(0, 2) + path.Substring(2);

                                // Only an existing directory counts as a hit, so a stored file
                                // path whose file exists still lands in the fallback branch.
                                if (System.IO.Directory.Exists(cpath))
                                {
                                    ret_path = cpath;
                                    break;
                                }
                                else
                                {
                                    // Remembers only the first label match whose directory is
                                    // missing. When two drives share a label, the one that
                                    // actually holds the directory is preferred over this
                                    // fallback.
                                    if (root == null) { root = cpath; };
                                }
                            }
                        }

                    }
                    if (ret_path == null)
                    {
                        if (root != null) { ret_path = root; }
                    }
                }
                catch (Exception ex)
                {
                    // This is the same set-then-rethrow pattern as the serial branch, with a
                    // message about reading the volume label.
                    err_msg = "ボリュームラベル取得時にエラーが発生しました。\n" + ex.Message;
                    throw;
                }
            }
            else if (!string.IsNullOrEmpty(path))
            {
                // For ID_Kind.non the path is passed through without checking whether it exists.
                ret_path = path;
            }
            return ret_path;
        }

        /// <summary>
        /// ドライブボリュームラベル取得
        /// </summary>
        /// <param name="path">ドライブパス</param>
        /// <returns>ボリュームラベル</returns>
        public static string get_volume_label(string path)
        {
            // Path.GetPathRoot turns "E:\x\y" into "E:\". A relative path has an empty root, which
            // makes the DriveInfo constructor throw; that exception is not caught here. Returns
            // null when the drive is not ready.
            string ret = null;

            System.IO.DriveInfo objDriveInfo = new System.IO.DriveInfo(Path.GetPathRoot(path));

            if (objDriveInfo != null && objDriveInfo.IsReady)
            {
                ret = objDriveInfo.VolumeLabel;
            }

            return ret;
        }

        /// <summary>
        /// ドライブパスかチェック
        /// </summary>
        /// <param name="path">選択パス</param>
        /// <returns>ドライブパス</returns>
        public static bool is_drive_path(string path)
        {
            bool ret =false;
            // True only when the path equals its own root according to path_equals. For example,
            // "E:\" is a drive path, while "E:\data" (root "E:\") is not.
            if (common_path.path_equals(System.IO.Path.GetPathRoot(path), path))
            {
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// フォーマット可能ドライブ判定
        /// </summary>
        /// <param name="drive_path">ドライブパス</param>
        /// <returns>判定</returns>
        public static bool format_possible(string drive_path)
        {
            // Fixed drives always qualify. Removable drives qualify only when the timed media
            // check reports media. CD-ROM, network, RAM and every other type never qualify. Any
            // exception gives false.
            bool is_sucsess = false;
            try
            {
                if (is_drive_path(drive_path))
                {
                    DriveInfo drive = new DriveInfo(drive_path);
                    switch (drive.DriveType)
                    {
                        case DriveType.Fixed:
                            is_sucsess = true;
                            break;
                        case DriveType.Removable:
                            if (InMedia_IsReady(drive, true))
                            {
                                is_sucsess = true;
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            catch
            {
            }
            return is_sucsess;
        }

        /// <summary>
        /// マウント可能ファイル拡張子リスト
        /// </summary>
        static List<string> Mount_Extension = new List<string>() { ".iso", ".vhd" , ".vhdx" };
        enum Mount_Kind { disk_img, vhd }
        /// <summary>
        /// This list runs parallel to Mount_Extension by index: .iso maps to disk_img, and .vhd and
        /// .vhdx map to vhd. mount_proc reads the kind at the extension's index, so the two lists
        /// must always be extended together.
        /// </summary>
        static List<Mount_Kind> Mount_Ext_to_Kind = new List<Mount_Kind>() { Mount_Kind.disk_img, Mount_Kind.vhd , Mount_Kind.vhd };

        /// <summary>
        /// マウント可能ファイル判定
        /// </summary>
        /// <param name="path">マウント対象ファイル</param>
        /// <returns>対象</returns>
        public static bool mount_possible(string path)
        {
            bool is_sucsess = false;
            // GetExtension keeps the dot, and ToLower makes the lookup case-insensitive, so
            // "DISK.ISO" gives ".iso" and qualifies. A file without an extension gives "" and is
            // rejected. Only the name is checked, not the file's content or whether it exists.
            string ext = Path.GetExtension(path).ToLower();

            if (-1 != Mount_Extension.IndexOf(ext))
            {
                is_sucsess = true;
            }
            return is_sucsess;
        }

        /// <summary>
        /// メディア取り出し情報種別
        /// </summary>
       public enum Eject_Kind { not_support, removal, open, close , unmount, safe_removal }

        /// <summary>
        /// メディア取り出し情報種別の表示文字列
        /// </summary>
        public static string[] Eject_String = new string[] { "未サポート", "取り出し", "トレイオープン", "トレイクローズ", "アンマウント", "安全な取り外し" };

        /// <summary>
        /// メディア取り出し可能ドライブ判定
        /// </summary>
        /// <param name="drive_path">ドライブパス</param>
        /// <returns>判定</returns>
        public static Eject_Kind eject_possible(string drive_path)
        {
            // Returns the single action the drive allows right now. A fixed drive with no disk
            // serial is offered unmount. A removable drive with media is offered removal. A
            // virtual CD-ROM that is ready is offered unmount, and a physical one that is ready is
            // offered removal. An empty physical CD-ROM that MCI says can eject is offered close
            // or open, depending on its tray state. Everything else, including any exception,
            // gives not_support.
            Eject_Kind ret = Eject_Kind.not_support;
            try
            {
                if (is_drive_path(drive_path))
                {
                    DriveInfo drive = new DriveInfo(drive_path);
                    switch (drive.DriveType)
                    {
                        case DriveType.Fixed:
                            // The unmount decision rests only on the serial being null or empty,
                            // and that includes the case where get_drive_info could not complete
                            // its WMI walk.
                            if (string.IsNullOrEmpty(get_drive_serial_num(drive_path)))
                            {
                                ret = Eject_Kind.unmount;
                            }
                            break;
                        case DriveType.Removable:
                            if (InMedia_IsReady(drive, true))
                            {
                                ret = Eject_Kind.removal;
                            }
                            break;
                        case DriveType.CDRom:
                            if (Is_virtual_cd(drive_path))
                            {
                                if (drive.IsReady)
                                {
                                    ret = Eject_Kind.unmount;
                                }
                            }
                            else
                            {
                                if (drive.IsReady)
                                {
                                    ret = Eject_Kind.removal;
                                }
                                else
                                {
                                    if (cd_eject_possible(drive_path))
                                    {
                                        // IsTrayOpened is a DriveInfo extension; an open tray
                                        // offers close and a shut one offers open.
                                        if (drive.IsTrayOpened())
                                        {
                                            ret = Eject_Kind.close;
                                        }
                                        else
                                        {
                                            ret = Eject_Kind.open;
                                        }
                                    }
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            catch
            {
            }
            return ret;
        }

        /// <summary>
        /// メディア取り出し可能ドライブ判定
        /// </summary>
        /// <param name="drive_path">ドライブパス</param>
        /// <returns>判定</returns>
        public static bool safe_possible(string drive_path)
        {
            // Safe removal is offered only when is_usb_drive finds "USB" in the drive's interface
            // text. A path that DriveInfo rejects throws to the caller, because nothing here
            // catches it.
            DriveInfo drive = new DriveInfo(drive_path);
            return is_usb_drive(drive_path, drive);
        }

        /// <summary>
        /// ドライブパスからドライブレターを取得
        /// </summary>
        /// <param name="path">ドライブパス（ドライブレターでも可）</param>
        /// <returns>ドライブレター</returns>
        public static string path_to_driveLetter(string path)
        {
            // Normalises a path or a bare letter to upper-case "X:" form. With two or more
            // characters, the full path's root is cut to two characters, so "e:\dir\f.txt" gives
            // "E:". With one character, it is accepted only if its upper-case form is in
            // common.a_to_z_str, so "e" gives "E:". Null or empty input gives null.
            string ret = null;
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }

            try
            {
                if (path.Length >= 2)
                {
                    ret = Path.GetPathRoot(Path.GetFullPath(path)).Substring(0, 2).ToUpper();
                }
                else if (path.Length == 1)
                {
                    var ch = path.ToUpper()[0];
                    if (-1 != Array.IndexOf(common.a_to_z_str, ch))
                    {
                        ret = ch.ToString() + Path.VolumeSeparatorChar.ToString();
                    }
                }
                // Rejects any result without the volume separator at index 1, such as a UNC root.
                // When a single character was not in a_to_z_str, ret is still null here; the
                // NullReferenceException is caught and null is returned.
                if (1 != ret.IndexOf(Path.VolumeSeparatorChar.ToString()))
                {
                    return null;
                }
            }
            catch
            {
            }
            return ret;
        }


        /// <summary>
        /// 仮想CDROMドライブチェック
        /// </summary>
        /// <param name="drive_path">ドライブパス</param>
        /// <returns>判定</returns>
        public static bool Is_virtual_cd(string drive_path)
        {
            // True when the CD-ROM's WMI name contains "Virtual" in any case, or the Japanese word
            // for virtual. get_cdrom_name returns "" when no CD-ROM matches, so an unknown drive
            // counts as physical.
            string name = get_cdrom_name(drive_path);

            if (-1 != name.IndexOf("Virtual", StringComparison.CurrentCultureIgnoreCase) || -1 != name.IndexOf("仮想", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// cdrom名称取得
        /// </summary>
        /// <param name="drive_path">ファイルパス</param>
        /// <returns>cdrom名称</returns>
        public static string get_cdrom_name(string drive_path)
        {
            // get_cdrom_name and get_cdrom_inter_face are thin wrappers that start both outputs at
            // "", so a failed lookup returns an empty string rather than null.
            string name = string.Empty;
            string inter_face = string.Empty;
            get_cdrom_info(drive_path, ref name, ref inter_face);
            return name;
        }

        /// <summary>
        /// hard inter_face取得
        /// </summary>
        /// <param name="drive_path">ファイルパス</param>
        /// <returns>hard inter_face</returns>
        public static string get_cdrom_inter_face(string drive_path)
        {
            // This is the interface half of the same lookup; is_usb_drive uses it for CD-ROM
            // drives.
            string name = string.Empty;
            string inter_face = string.Empty;
            get_cdrom_info(drive_path, ref name, ref inter_face);
            return inter_face;
        }

        /// <summary>
        /// cdrom情報取得
        /// </summary>
        /// <param name="drive_path">ファイルパス</param>
        /// <param name="name">cdrom名称</param>
        /// <param name="inter_face">hard inter_face</param>
        /// <returns>cdrom情報</returns>
        public static bool get_cdrom_info(string drive_path, ref string name, ref string inter_face)
        {
            // Looks the drive letter up in Hard_data first. On a miss, it enumerates every
            // Win32_CDROMDrive and caches each one under its letter, so one WMI query fills the
            // cache for all optical drives. Returns true only when the requested letter was among
            // them. A letter that belongs to no CD-ROM is never cached, so the query runs again on
            // each such call.
            string find = path_to_driveLetter(drive_path);
            bool is_sucsess = false;

            try
            {
                var cash = Hard_data.get_data(find, false) as Hard_Info;
                if (cash != null)
                {
                    inter_face = cash.inter_face;
                    name = cash.name;
                    is_sucsess = true;
                }
                else
                {
                    using (ManagementObjectSearcher objSearcher = new ManagementObjectSearcher(new SelectQuery("Select * from Win32_CDROMDrive")))
                    {
                        foreach (ManagementObject objResult in objSearcher.Get())
                        {
                            string obj_name = objResult["Name"].ToString();
                            string obj_device_id = objResult["DeviceID"].ToString();
                            string obj_drive = objResult["Drive"].ToString();
                            // The interface is the DeviceID text before its first backslash; for
                            // example, "ABC\DEF\1" gives "ABC". A null property or a DeviceID
                            // without a backslash throws, and the catch then skips the remaining
                            // drives.
                            string obj_inter_face = obj_device_id.Substring(0, obj_device_id.IndexOf(@"\"));
                            string obj_drive_letter = path_to_driveLetter(obj_drive);
                            Hard_data.set_item(obj_drive_letter, new Hard_Info(obj_inter_face, obj_name), 0);
                            if (obj_drive_letter == find)
                            {
                                name = obj_name;
                                inter_face = obj_inter_face;
                                is_sucsess = true;
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return is_sucsess;
        }

        /// <summary>
        /// usbドライブ判定
        /// </summary>
        /// <param name="drive_path">ファイルパス</param>
        /// <param name="drive_info">ドライブ情報</param>
        /// <returns>usbドライブか</returns>
        public static bool is_usb_drive(string drive_path, DriveInfo drive_info)
        {
            // Fixed and removable drives take their interface from Win32_DiskDrive.InterfaceType
            // through get_inter_face. CD-ROM drives take it from the DeviceID prefix through
            // get_cdrom_inter_face. In both cases the test is a case-insensitive search for "USB",
            // and every other drive type gives false.
            bool is_usb = false;
            switch (drive_info.DriveType)
            {
                case DriveType.Fixed:
                case DriveType.Removable:
                    string inter_face = get_inter_face(drive_path);
                    if (!string.IsNullOrEmpty(inter_face) &&
                   -1 != inter_face.IndexOf("USB", StringComparison.CurrentCultureIgnoreCase))
                    {
                        is_usb = true;
                    }
                    break;
                case DriveType.CDRom:
                    string cd_inter_face = get_cdrom_inter_face(drive_path);
                    if (!string.IsNullOrEmpty(cd_inter_face) &&
                   -1 != cd_inter_face.IndexOf("USB", StringComparison.CurrentCultureIgnoreCase))
                    {
                        is_usb = true;
                    }
                    break;
                default:
                    break;
            }
            return is_usb;
        }

        /// <summary>
        /// inter_face取得
        /// </summary>
        /// <param name="drive_path">ファイルパス</param>
        /// <returns>inter_face</returns>
        public static string get_inter_face(string drive_path)
        {
            // Walks from disk to partition to logical disk through the WMI associator classes, and
            // returns the InterfaceType of the first disk with a logical disk whose Name matches
            // the target letter (for example "E:"). Returns null if nothing matches or anything
            // throws. Each disk costs one partition query plus one query per partition, so the
            // cost grows with the number of partitions.
            string find = path_to_driveLetter(drive_path);

            try
            {
                //物理ディスク情報を表すすべてのインスタンスをWin32_DiskDriveクラスから取得する
                using (ManagementObjectSearcher objSearcher = new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive"))
                {
                    foreach (ManagementObject objResult in objSearcher.Get())
                    {
                        //物理ディスクのid情報文字列を取得する
                        var driveId = (string)objResult.GetPropertyValue("DeviceID");
                        //物理ディスクのインターフェイスの取得
                        var interface_type = objResult["InterfaceType"].ToString();

                        //物理ディスクに関連しているパーティションの情報を取得する
                        using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("ASSOCIATORS OF {Win32_DiskDrive.DeviceID='" + objResult.Properties["DeviceID"].Value?.ToString() + "'} WHERE AssocClass = Win32_DiskDriveToDiskPartition"))
                        {
                            //パーティションに対して
                            foreach (var item in searcher.Get())
                            {
                                //パーティションに関連している論理ディスクの情報を取得する
                                using (ManagementObjectSearcher searcher2 = new ManagementObjectSearcher("ASSOCIATORS OF {Win32_DiskPartition.DeviceID='" + item["DeviceID"]?.ToString() + "'} WHERE AssocClass = Win32_LogicalDiskToPartition"))
                                {
                                    //論理ディスクに対して
                                    foreach (var subitem in searcher2.Get())
                                    {
                                        ManagementObject logical_disk = (ManagementObject)subitem;
                                        var name = (string)logical_disk["Name"];
                                        if (common_path.path_equals(find, name))
                                            return interface_type;
                                    }
                                }
                            }
                        }
                    }

                }
            }
            catch (Exception)
            {
                //例外は無視
            }
            return null;
        }

        /// <summary>
        /// DiskDrive情報クラス
        /// </summary>
        public class DiskDrive_Info {
            /// <summary>
            /// These fields mirror Win32_DiskDrive properties one for one and are filled by
            /// get_drive_info_all. When WMI reports null, numeric and bool fields hold 0 or false,
            /// and InstallDate holds DateTime.MinValue, while string and array fields stay null.
            /// </summary>
            public ushort Availability;
            public uint BytesPerSector;
            public ushort[] Capabilities;
            public string[] CapabilityDescriptions;
            public string Caption;
            public string CompressionMethod;
            public uint ConfigManagerErrorCode;
            public bool ConfigManagerUserConfig;
            public string CreationClassName;
            public ulong DefaultBlockSize;
            public string Description;
            public string DeviceID;
            public bool ErrorCleared;
            public string ErrorDescription;
            public string ErrorMethodology;
            public string FirmwareRevision;
            public uint Index;
            public DateTime InstallDate;
            public string InterfaceType;
            public uint LastErrorCode;
            public string Manufacturer;
            public ulong MaxBlockSize;
            public ulong MaxMediaSize;
            public bool MediaLoaded;
            public string MediaType;
            public ulong MinBlockSize;
            public string Model;
            public string Name;
            public bool NeedsCleaning;
            public uint NumberOfMediaSupported;
            public uint Partitions;
            public string PNPDeviceID;
            public ushort[] PowerManagementCapabilities;
            public bool PowerManagementSupported;
            public uint SCSIBus;
            public ushort SCSILogicalUnit;
            public ushort SCSIPort;
            public ushort SCSITargetId;
            public uint SectorsPerTrack;
            public string SerialNumber;
            public uint Signature;
            public ulong Size;
            public string Status;
            public ushort StatusInfo;
            public string SystemCreationClassName;
            public string SystemName;
            public ulong TotalCylinders;
            public uint TotalHeads;
            public ulong TotalSectors;
            public ulong TotalTracks;
            public uint TracksPerCylinder;
        }

        /// <summary>
        /// DiskDrive情報を取得
        /// </summary>
        /// <param name="DeviceID">DeviceIDで取得</param>
        /// <returns>取得したDiskDrive情報</returns>
        public static DiskDrive_Info get_drive_info_all(string DeviceID)
        {
            //取得結果クラスインスタンスの生成
            DiskDrive_Info inf = new DiskDrive_Info();

            // Enumerates every Win32_DiskDrive instance and copies the first whose DeviceID equals
            // the argument exactly, for example "\\.\PHYSICALDRIVE0" compared case-sensitively.
            // Returns null when none matches or when any query or cast throws.
            bool is_find = false;
            try
            {
                using (ManagementClass m = new ManagementClass("Win32_DiskDrive"))
                using (ManagementObjectCollection mObjCollection = m.GetInstances())
                {
                    foreach (ManagementBaseObject n in mObjCollection)
                    {
                        var device_id = (string)n["DeviceID"];
                        if (DeviceID == device_id)
                        {
                            is_find = true;
                            // Each value property is null-checked before unboxing, because
                            // unboxing a null throws. The cast must name the exact boxed type,
                            // such as UInt16 for Availability, since unboxing to a different
                            // integer type throws as well.
                            inf.Availability = n["Availability"] != null ? (UInt16)n["Availability"] : (UInt16)0;
                            inf.BytesPerSector = n["BytesPerSector"] != null ? (UInt32)n["BytesPerSector"] : (UInt32)0;
                            inf.Capabilities = (UInt16[])n["Capabilities"];
                            inf.CapabilityDescriptions = (string[])n["CapabilityDescriptions"];
                            inf.Caption = (string)n["Caption"];
                            inf.CompressionMethod = (string)n["CompressionMethod"];
                            inf.ConfigManagerErrorCode = n["ConfigManagerErrorCode"] != null ? (UInt32)n["ConfigManagerErrorCode"] : (UInt32)0;
                            inf.ConfigManagerUserConfig = n["ConfigManagerUserConfig"] != null ? (Boolean)n["ConfigManagerUserConfig"] : false;
                            inf.CreationClassName = (string)n["CreationClassName"];
                            inf.DefaultBlockSize = n["DefaultBlockSize"] != null ? (UInt64)n["DefaultBlockSize"] : (UInt64)0;
                            inf.Description = (string)n["Description"];
                            inf.DeviceID = (string)n["DeviceID"];
                            inf.ErrorCleared = n["ErrorCleared"] != null ? (Boolean)n["ErrorCleared"] : false;
                            inf.ErrorDescription = (string)n["ErrorDescription"];
                            inf.ErrorMethodology = (string)n["ErrorMethodology"];
                            inf.FirmwareRevision = (string)n["FirmwareRevision"];
                            inf.Index = n["Index"] != null ? (UInt32)n["Index"] : (UInt32)0;
                            inf.InstallDate = n["InstallDate"] != null ? (DateTime)n["InstallDate"] : DateTime.MinValue;
                            inf.InterfaceType = (string)n["InterfaceType"];
                            inf.LastErrorCode = n["LastErrorCode"] != null ? (UInt32)n["LastErrorCode"] : (UInt32)0;
                            inf.Manufacturer = (string)n["Manufacturer"];
                            inf.MaxBlockSize = n["MaxBlockSize"] != null ? (UInt64)n["MaxBlockSize"] : (UInt64)0;
                            inf.MaxMediaSize = n["MaxMediaSize"] != null ? (UInt64)n["MaxMediaSize"] : (UInt64)0;
                            inf.MediaLoaded = n["MediaLoaded"] != null ? (Boolean)n["MediaLoaded"] : false;
                            inf.MediaType = (string)n["MediaType"];
                            inf.MinBlockSize = n["MinBlockSize"] != null ? (UInt64)n["MinBlockSize"] : (UInt64)0;
                            inf.Model = (string)n["Model"];
                            inf.Name = (string)n["Name"];
                            inf.NeedsCleaning = n["NeedsCleaning"] != null ? (Boolean)n["NeedsCleaning"] : false;
                            inf.NumberOfMediaSupported = n["NumberOfMediaSupported"] != null ? (UInt32)n["NumberOfMediaSupported"] : (UInt32)0;
                            inf.Partitions = n["Partitions"] != null ? (UInt32)n["Partitions"] : (UInt32)0;
                            inf.PNPDeviceID = (string)n["PNPDeviceID"];
                            inf.PowerManagementCapabilities = (UInt16[])n["PowerManagementCapabilities"];
                            inf.PowerManagementSupported = n["PowerManagementSupported"] != null ? (Boolean)n["PowerManagementSupported"] : false;
                            inf.SCSIBus = n["SCSIBus"] != null ? (UInt32)n["SCSIBus"] : (UInt32)0;
                            inf.SCSILogicalUnit = n["SCSILogicalUnit"] != null ? (UInt16)n["SCSILogicalUnit"] : (UInt16)0;
                            inf.SCSIPort = n["SCSIPort"] != null ? (UInt16)n["SCSIPort"] : (UInt16)0;
                            inf.SCSITargetId = n["SCSITargetId"] != null ? (UInt16)n["SCSITargetId"] : (UInt16)0;
                            inf.SectorsPerTrack = n["SectorsPerTrack"] != null ? (UInt32)n["SectorsPerTrack"] : (UInt32)0;
                            inf.SerialNumber = (string)n["SerialNumber"];
                            inf.Signature = n["Signature"] != null ? (UInt32)n["Signature"] : (UInt32)0;
                            inf.Size = n["Size"] != null ? (UInt64)n["Size"] : (UInt64)0;
                            inf.Status = (string)n["Status"];
                            inf.StatusInfo = n["StatusInfo"] != null ? (UInt16)n["StatusInfo"] : (UInt16)0;
                            inf.SystemCreationClassName = (string)n["SystemCreationClassName"];
                            inf.SystemName = (string)n["SystemName"];
                            inf.TotalCylinders = n["TotalCylinders"] != null ? (UInt64)n["TotalCylinders"] : (UInt64)0;
                            inf.TotalHeads = n["TotalHeads"] != null ? (UInt32)n["TotalHeads"] : (UInt32)0;
                            inf.TotalSectors = n["TotalSectors"] != null ? (UInt64)n["TotalSectors"] : (UInt64)0;
                            inf.TotalTracks = n["TotalTracks"] != null ? (UInt64)n["TotalTracks"] : (UInt64)0;
                            inf.TracksPerCylinder = n["TracksPerCylinder"] != null ? (UInt32)n["TracksPerCylinder"] : (UInt32)0;
                            break;
                        }
                    }
                    // inf is set to null when the loop finds no match, so callers can tell "not
                    // found" apart from a drive whose fields are all zero.
                    if(!is_find)inf = null;
                }
            }
            catch
            {
                inf = null;
            }
            return inf;
        }

        /// <summary>
        /// ディスクドライブ情報取得
        /// </summary>
        /// <param name="drive_path">ファイルパス</param>
        /// <param name="param">取得したい項目</param>
        /// <returns>取得した情報</returns>
        public static string get_drive_info(string drive_path, string param)
        {
            // Resolves a drive letter to its physical disk in three WMI hops. The logical disk
            // leads to its partition through Win32_LogicalDiskToPartition, the partition leads to
            // its disk through Win32_DiskDriveToDiskPartition, and the disk is then found among
            // Win32_DiskDrive instances by object path. Returns the requested property cast to
            // string, or null when a hop finds nothing or anything throws.
            string ret = null;
            string find = null;

            string LogicalDisk = null;
            string LogicalToPartition = null;
            string PartitionToDiskDriv = null;
            find = path_to_driveLetter(drive_path);
            if(string.IsNullOrEmpty(find))
            {
                return null;
            }

            try
            {
                // The WMI key must be in "E:" form, which path_to_driveLetter provides.
                using (System.Management.ManagementObject disk = new System.Management.ManagementObject("Win32_LogicalDisk=\"" + find + "\""))
                {
                    LogicalDisk = (String)disk.GetPropertyValue("DeviceID"); // DeviceIDの取得

                    ManagementObjectCollection moc = new ManagementClass("Win32_LogicalDiskToPartition").GetInstances();
                    foreach (ManagementObject o in moc)
                    {
                        // Each association row's Dependent is an object path. Binding it and
                        // comparing its DeviceID with the logical disk's DeviceID identifies the
                        // right row, at the cost of one WMI bind per row.
                        using (var dependent_obj = new ManagementObject((string)o["Dependent"]))
                        {
                            if ((string)dependent_obj["DeviceID"] == LogicalDisk)
                            {
                                LogicalToPartition = (string)o["Antecedent"];
                                break;
                            }
                        }
                    }
                    moc.Dispose();

                    if (LogicalToPartition == null)
                    {
                        return null;
                    }

                    moc = new ManagementClass("Win32_DiskDriveToDiskPartition").GetInstances();
                    foreach (ManagementObject o in moc)
                    {
                        // Rows are matched by comparing the Dependent reference string with the
                        // Antecedent string found above, so the comparison relies on WMI writing
                        // both references identically.
                        if ((string)o["Dependent"] == LogicalToPartition)
                        {
                            PartitionToDiskDriv = (string)o["Antecedent"];
                            break;
                        }
                    }
                    moc.Dispose(); //  リソースの解放

                    if (PartitionToDiskDriv == null)
                    {
                        return null;
                    }

                    moc = new ManagementClass("Win32_DiskDrive").GetInstances();
                    foreach (ManagementObject o in moc)
                    {
                        // ManagementObject.ToString() gives the object's path, which is compared
                        // here with the Antecedent reference from the association.
                        if (PartitionToDiskDriv == o.ToString())
                        {
                            // The string cast throws for a property that is not a string, and the
                            // empty catch turns that into null. In this file only SerialNumber is
                            // requested.
                            ret = (string)o[param];
                            break;
                        }
                    }
                    moc.Dispose(); //  リソースの解放
                    moc = null;
                }
            }
            catch
            {
            }
            return ret;
        }

        /// <summary>
        /// ドライブのシリアルナンバー取得
        /// </summary>
        /// <param name="drive_path">ファイルパス</param>
        /// <returns>シリアルナンバー</returns>
        public static string get_drive_serial_num(string drive_path)
        {
            // Returns null both when the WMI walk breaks and when the disk reports no serial.
            // eject_possible treats either case as a drive that can be unmounted.
            return get_drive_info(drive_path, "SerialNumber");
        }

        /// <summary>
        /// ドライブのシリアルナンバーとパーティションNo取得
        /// </summary>
        /// <param name="drive_path">ファイルパス</param>
        /// <returns>シリアルナンバーとパーティションNo</returns>
        public static bool get_serial_and_partition(string drive_path, out string serial_num, out string partition_no)
        {
            // Performs the same three-hop walk as get_drive_info, but also derives a partition
            // label. It returns true once the walk completes, even if serial_num stays null. It
            // returns false only for an unresolvable letter, a hop that finds nothing, or an
            // exception.
            bool ret = false;
            string find = null;
            string LogicalDisk = null;
            string LogicalToPartition = null;
            string PartitionToDiskDriv = null;
            partition_no = null;
            serial_num = null;
            find = path_to_driveLetter(drive_path);
            if (string.IsNullOrEmpty(find))
            {
                return false;
            }

            try
            {
                using (System.Management.ManagementObject disk = new System.Management.ManagementObject("Win32_LogicalDisk=\"" + find + "\""))
                {
                    // teamcnt counts consecutive association rows that share the same Antecedent
                    // partition, and resets to 0 when a new partition starts. At the matching row,
                    // it is the number of earlier rows in that run on the same partition.
                    int teamcnt = 0;
                    string team = string.Empty;
                    LogicalDisk = (String)disk.GetPropertyValue("DeviceID"); // DeviceIDの取得

                    ManagementObjectCollection moc = new ManagementClass("Win32_LogicalDiskToPartition").GetInstances();
                    foreach (System.Management.ManagementObject o in moc)
                    {
                        string dependent = (string)o["Dependent"];
                        string Antecedent = (string)o["Antecedent"];

                        // For example, with rows A, A, B: the first A sets team to A and teamcnt
                        // to 0, the second A raises teamcnt to 1, and B resets it to 0. A match on
                        // the second A leaves teamcnt at 1.
                        if (team == Antecedent)
                        {
                            teamcnt++;
                        }
                        else
                        {
                            team = Antecedent;
                            teamcnt = 0;
                        }
                        using (ManagementObject dependent_obj = new ManagementObject(dependent))
                        {
                            if ((string)dependent_obj["DeviceID"] == LogicalDisk)
                            {
                                LogicalToPartition = Antecedent;
                                break;
                            }
                        }
                    }
                    moc.Dispose();

                    if (LogicalToPartition == null)
                    {
                        return false;
                    }

                    using (System.Management.ManagementObject partition_obj = new System.Management.ManagementObject(LogicalToPartition))
                    {
                        string partition_id = (String)partition_obj["DeviceID"];
                        if (!string.IsNullOrEmpty(partition_id))
                        {
                            string str = "Partition #";
                            int pos;
                            // Takes the text after the last "Partition #" in the partition's
                            // DeviceID, so "Disk #0, Partition #1" gives "1". If it parses as an
                            // integer, partition_no keeps the '#', giving "#1". Partition 0 is
                            // skipped when teamcnt is above 0, and the fallback below supplies the
                            // label instead.
                            if (-1 != (pos = partition_id.LastIndexOf(str)))
                            {
                                int partition_num = -1;
                                // The code treats a positive return from common.int_str_judge as a
                                // successful parse written into partition_num.
                                if (0 < common.int_str_judge(partition_id.Substring(pos + str.Length), ref partition_num))
                                {
                                    if (teamcnt == 0 || partition_num != 0)
                                    {
                                        partition_no = partition_id.Substring(pos + str.Length - 1);
                                    }
                                }
                            }
                        }
                    }
                    if (partition_no == null)
                    {
                        // This fallback label is used when no number was taken; for example,
                        // teamcnt 0 gives "#0". Either way every label starts with '#', which
                        // serial_partition_split relies on to split it off again.
                        partition_no = "#" + teamcnt.ToString();
                    }

                    moc = new ManagementClass("Win32_DiskDriveToDiskPartition").GetInstances();
                    foreach (ManagementObject o in moc)
                    {
                        if ((string)o["Dependent"] == LogicalToPartition)
                        {
                            PartitionToDiskDriv = (string)o["Antecedent"];
                            break;
                        }
                    }
                    moc.Dispose(); //  リソースの解放

                    if (PartitionToDiskDriv == null)
                    {
                        return false;
                    }

                    moc = new ManagementClass("Win32_DiskDrive").GetInstances();
                    foreach (ManagementObject o in moc)
                    {
                        if (PartitionToDiskDriv == o.ToString())
                        {
                            // serial_num stays null when the disk reports no serial, yet ret is
                            // still set to true after the using block.
                            serial_num = (string)o["SerialNumber"];
                            break;
                        }
                    }
                    moc.Dispose(); //  リソースの解放
                    moc = null;
                }
                ret = true;
            }
            catch
            {
            }
            return ret;
        }

        /// <summary>
        /// シリアル&パーティション分割
        /// </summary>
        /// <param name="id_kind">ドライブID種別</param>
        /// <param name="str">シリアル&パーティション連結文字列</param>
        /// <param name="serial">シリアル</param>
        /// <param name="partition">パーティション</param>
        public static void serial_partition_split(ID_Kind id_kind, string str, out string serial, out string partition)
        {
            // Reverses serial_partition_join for serial IDs. The last '#' starts the partition
            // only if it is one of the final two characters: "ABC123#1" splits into "ABC123" and
            // "#1", while "ABC#12" (the '#' is third from the end) stays whole as the serial.
            // Volume and non IDs are never split. Null or empty input leaves both outputs empty.
            serial = string.Empty;
            partition = string.Empty;

            if (!string.IsNullOrEmpty(str))
            {
                if (id_kind == ID_Kind.serial)
                {
                    int index;
                    if (-1 != (index = str.LastIndexOf("#")))
                    {
                        if (index > (str.Length - 3))
                        {
                            serial = str.Substring(0, index);
                            partition = str.Substring(index);
                        }
                        else
                        {
                            serial = str;
                        }
                    }
                    else
                    {
                        serial = str;
                    }
                }
                else
                {
                    serial = str;
                }
            }
        }

        /// <summary>
        /// シリアル&パーティション連結
        /// </summary>
        /// <param name="serial">シリアル（trim）</param>
        /// <param name="partition">パーティション</param>
        /// <returns>連結文字列</returns>
        public static string serial_partition_join(string serial, string partition)
        {
            // Trims only the serial and appends the partition unchanged, so (" ABC123 ", "#1")
            // gives "ABC123#1". A null serial throws.
            string str = serial.Trim();
            if (!string.IsNullOrEmpty(partition))
            {
                str += partition.ToString();
            }
            return str;
        }

        /// <summary>
        /// ドライブ・パーティション同一可否判定
        /// </summary>
        /// <param name="src_path">一方のドライブパス</param>
        /// <param name="dest_path">他方のドライブパス</param>
        /// <returns>判定できたか</returns>
        public static bool same_drive_partition_check(string src_path, string dest_path, out bool same_drive, out bool same_partition)
        {
            // Returns true only when both lookups succeed. same_drive compares the serial strings
            // exactly as returned, without trimming, and same_partition is only checked once the
            // drives match; partition labels such as "#1" are compared as text.
            bool ret = false;
            same_partition = false;
            same_drive = false;

            string src_serial;
            string src_partition;
            string dest_serial;
            string dest_partition;


            // && short-circuits, so dest_path is not looked up when the lookup for src_path fails.
            if (
                get_serial_and_partition(src_path, out src_serial, out src_partition) &&
                get_serial_and_partition(dest_path, out dest_serial, out dest_partition)
                )
            {
                ret = true;
                if (src_serial == dest_serial)
                {
                    same_drive = true;
                    if (src_partition == dest_partition)
                    {
                        same_partition = true;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// autorun情報取得
        /// </summary>
        /// <param name="drive_path">ドライブパス</param>
        /// <returns>autorun情報が取得できたか</returns>
        public static bool auto_run_possible(string drive_path)
        {
            // True if autorun.inf or autoexec.bat sits directly under drive_path, as joined by
            // common_path.common_dir_add; neither file is read.
            bool ret = false;

            string autorun = common_path.common_dir_add(drive_path, "autorun.inf");
            string autoexec = common_path.common_dir_add(drive_path, "autoexec.bat");
            if (File.Exists(autorun) || File.Exists(autoexec))
            {
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// autorun情報実行
        /// </summary>
        /// <param name="drive_path">ドライブパス</param>
        /// <returns>実行結果</returns>
        public static bool auto_run_exec(string drive_path)
        {
            // autorun.inf takes precedence over autoexec.bat. In autorun.inf, the first line
            // containing "[autorun]" (any case) starts the scan. The first later line containing
            // "open" yields the text after its next '=' as the command; for example, "open =
            // setup.exe /s" gives "setup.exe /s". The result is that command's run. For
            // autoexec.bat, the script is started but false is returned.
            bool ret = false;

            string autorun = common_path.common_dir_add(drive_path, "autorun.inf");
            string autoexec = common_path.common_dir_add(drive_path, "autoexec.bat");
            if (File.Exists(autorun))
            {
                // The file is read with whatever encoding common_encode.get_file_encode_default
                // returns for it.
                Encoding enc = common_encode.get_file_encode_default(autorun);
                string save_path = Environment.CurrentDirectory;
                string save_dir = Directory.GetCurrentDirectory();
                // Both calls change the same process-wide current directory. It is switched to the
                // drive so that a relative command path resolves there, and both saved values are
                // written back after the command runs.
                Environment.CurrentDirectory = drive_path;
                Directory.SetCurrentDirectory(drive_path);
                string op = null;

                using (StreamReader sr = new StreamReader(autorun, enc))
                {
                    bool start_chk = false;
                    while (sr.Peek() >= 0)
                    {
                        string line = sr.ReadLine();
                        // Matching is substring-based; the section header and the open key are
                        // compared case-insensitively.
                        if (-1 != line.ToLower().IndexOf("[autorun]"))
                        {
                            start_chk = true;
                        }
                        else if (start_chk)
                        {
                            int index;
                            if (-1 != (index = line.ToLower().IndexOf("open")))
                            {
                                // The line is cut after "open" before looking for '='. A line that
                                // contains "open" but no '=' is skipped, and the scan continues.
                                line = line.Substring(index + "open".Length);
                                if(-1 != (index = line.IndexOf("=")))
                                {
                                    op = line.Substring(index + "=".Length).Trim();
                                    break;
                                }
                            }
                        }

                    }
                }
                if(!string.IsNullOrEmpty(op))
                {
                    string ex_url;
                    string paramater;
                    // get_command_and_param splits op into a program and its arguments, given the
                    // drive path. Nothing runs unless it returns true.
                    if (common_path.get_command_and_param(op, drive_path, out ex_url, out paramater))
                    {
                        ret = common_file.command_exec(ex_url, paramater);
                    }
                }
                Environment.CurrentDirectory = save_path;
                Directory.SetCurrentDirectory(save_dir);
            }
            else if (File.Exists(autoexec))
            {
                // This branch runs the batch file without reading it, and ret stays false.
                common_file.execute_proc(autoexec);
            }
            return ret;
        }

        /// <summary>
        /// ディスクイメージをマウント
        /// </summary>
        /// <param name="path">マウント対象ファイル</param>
        /// <returns>マウント先ドライブ(無い場合NULL)</returns>
        public static string mount_proc(string path)
        {
            // Only extensions listed in Mount_Extension are handled; any other extension returns
            // null without setting err_msg. Progress text goes to state_label_set before and
            // after, PowerShell availability is checked, and img_mount returns the drive letter,
            // or null if none was assigned. Every exception is caught here, so mount_proc itself
            // does not throw.
            string ret = null;
            string ext = Path.GetExtension(path).ToLower();
            int index;
            bool vhd_flg = false;

            try
            {
                if (-1 != (index = Mount_Extension.IndexOf(ext)))
                {
                    Mount_Kind kind = Mount_Ext_to_Kind[index];   //ディスクイメージマウント
                    if (kind == Mount_Kind.disk_img || Mount_Kind.vhd == kind)
                    {
                        if (Mount_Kind.vhd == kind)
                        {
                            // vhd_flg is set before any PowerShell call, so a failure in the
                            // version check or the mount already gets the VHD-specific prefix in
                            // err_msg.
                            vhd_flg = true;
                        }
                        if (state_label_set != null)
                        {
                            state_label_set("「" + path + "」をマウント中");
                        }

                        //powershellのバージョンチェック
                        if (!ps_version_check(5.1f))
                        {
                            err_msg = "PowerShellのバージョンが対応しておりません。\nPowerShell 5.1をインストールしてください。\n\n「Windows Management Framework 5.1」(WFM5.1)をインストールすることでPowerShell 5.1がインストールされます。なお、PowerShell 5.1以降のバージョンでも「C:\\Program Files (x86)\\Reference Assemblies\\Microsoft\\WindowsPowerShell\\3.0\\System.Management.Automation.dll」が存在しない場合は動作しないと思われます。";
                            return null;
                        }

                        // The result is the volume's DriveLetter value as text, with no colon;
                        // callers add one if they need a path.
                        ret = img_mount(path, vhd_flg);

                        if (state_label_set != null)
                        {
                            state_label_set("「" + path + "」をマウント完了");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // For VHD files, err_msg starts with a note that administrator rights are needed,
                // followed by the exception text; other images store the exception text alone.
                if (vhd_flg)
                {
                    err_msg = "VHDファイルの場合、管理者権限が必要です。\n" + ex.Message;
                }
                else
                {
                    err_msg = ex.Message;
                }
                if (state_label_set != null)
                {
                    state_label_set("「" + path + "」をマウント失敗");
                }
            }
            return ret;
        }

        /// <summary>
        /// ディスクイメージをアンマウント処理
        /// </summary>
        /// <param name="drive_path">アンマウント対象ドライブ指定</param>
        /// <returns>アンマウント結果</returns>
        public static bool unmount_proc(string drive_path)
        {
            // Gives false without a message when drive_path is empty, is not an existing
            // directory, or yields no letter. Otherwise it reports progress, checks PowerShell,
            // and returns img_unmount's result. Exceptions are caught into err_msg, and the
            // failure label is shown.
            bool ret = false;

            try
            {
                // This gate is a plain Directory.Exists on the path, without the timeout that
                // Exists adds.
                if (!string.IsNullOrEmpty(drive_path) && System.IO.Directory.Exists(drive_path))
                {
                    string DriveLetter = path_to_driveLetter(drive_path);
                    if (string.IsNullOrEmpty(DriveLetter))
                    {
                        return false;
                    }
                    // Keeps only the letter, so "F:" becomes "F". That is the form img_unmount
                    // passes to Get-Volume and uses in its final root check ("F" + ":\").
                    DriveLetter = DriveLetter.Substring(0, 1);

                    if (state_label_set != null)
                    {
                        state_label_set("「" + drive_path + "」のアンマウント中");
                    }

                    //powershellのバージョンチェック
                    if (!ps_version_check(5.1f))
                    {
                        err_msg = "PowerShellのバージョンが対応しておりません。\nPowerShell 5.1をインストールしてください。\n\n「Windows Management Framework 5.1」(WFM5.1)をインストールすることでPowerShell 5.1がインストールされます。なお、PowerShell 5.1以降のバージョンでも「C:\\Program Files (x86)\\Reference Assemblies\\Microsoft\\WindowsPowerShell\\3.0\\System.Management.Automation.dll」が存在しない場合は動作しないと思われます。";
                        return false;
                    }

                    ret = img_unmount(DriveLetter);

                    if (state_label_set != null)
                    {
                        state_label_set("「" + drive_path + "」のアンマウント完了");
                    }
                }
            }
            catch (Exception ex)
            {
                err_msg = ex.Message;
                if (state_label_set != null)
                {
                    state_label_set("「" + drive_path + "」のアンマウント失敗");
                }
            }

            return ret;
        }

        /// <summary>
        /// ディスクイメージをマウント
        /// </summary>
        /// <param name="img_path">ディスクイメージファイルパス</param>
        /// <param name="vhd_flg">partition追加を行う場合true</param>
        /// <returns>マウント先のボリューム名</returns>
        public static string img_mount(string img_path, bool vhd_flg)
        {
            // Runs Mount-DiskImage for the file, then reads back a drive letter. ISO images go
            // through Get-DiskImage | Get-Volume, while VHDs go through Get-DiskImage | Get-Disk |
            // Get-Partition | Get-Volume. Returns null when no volume has a letter. Exceptions
            // reach the caller.
            string ret = null;

            try
            {
                //ディスクのマウント
                using (PowerShell ps = PowerShell.Create())
                {
                    PowerShell ps_cmd = ps.AddCommand("Mount-DiskImage");
                    ps_cmd.AddParameter("ImagePath", img_path);

                    //PowerShellの実行
                    ps_cmd.Invoke();

                    //作成されたPowerShellの中身を全て無くす。
                    ps.Commands.Clear();

                    //ドライブ情報の取得
                    if (vhd_flg)
                    {
                        // Invoke above is synchronous, so this pipeline on the same runspace looks
                        // up the volume only after Mount-DiskImage has returned.
                        Pipeline pipe = ps.Runspace.CreatePipeline();
                        Command command = new Command("Get-DiskImage");
                        command.Parameters.Add("ImagePath", img_path);
                        pipe.Commands.Add(command);
                        pipe.Commands.Add("Get-Disk");
                        pipe.Commands.Add("Get-Partition");
                        pipe.Commands.Add("Get-Volume");

                        foreach (PSObject psObject in pipe.Invoke())
                        {
                            // A volume without a drive letter is passed over.
                            if (psObject.Members["DriveLetter"].Value != null)
                            {
                                // Each volume that has a letter overwrites ret, so when several
                                // come back the last one enumerated is returned.
                                ret = psObject.Members["DriveLetter"].Value.ToString();
                            }
                        }
                        pipe.Commands.Clear();
                    }
                    else
                    {
                        Pipeline pipe = ps.Runspace.CreatePipeline();
                        Command command = new Command("Get-DiskImage");
                        command.Parameters.Add("ImagePath", img_path);
                        pipe.Commands.Add(command);
                        pipe.Commands.Add("Get-Volume");
                        foreach (PSObject psObject in pipe.Invoke())
                        {
                            // A volume without a drive letter is passed over.
                            if (psObject.Members["DriveLetter"].Value != null)
                            {
                                ret = psObject.Members["DriveLetter"].Value.ToString();
                            }
                        }
                        pipe.Commands.Clear();
                    }
                }
            }
            catch
            {
                // The exception is rethrown unchanged, so mount_proc can build err_msg and show
                // the failure label.
                throw;
            }
            return ret;
        }

        /// <summary>
        /// ディスクイメージをアンマウント
        /// </summary>
        /// <param name="DriveLetter">ドライブレター名</param>
        /// <returns>アンマウント結果</returns>
        public static bool img_unmount(string DriveLetter)
        {
            // Takes three PowerShell steps. Get-Volume by letter gives the volume Path; with its
            // trailing backslash removed, that Path is used as the DevicePath for Get-DiskImage,
            // which yields the ImagePath for Dismount-DiskImage. Returns false when a step finds
            // nothing, when the root still exists afterwards, or on an exception. In the exception
            // case, err_msg also says that an image mounted by another tool may not be unmountable
            // here.
            bool ret = true;
            try
            {
                //ディスクのアンマウント
                using (PowerShell ps = PowerShell.Create())
                {
                    string ImagePath = null;
                    // Inside this block the local named Path hides System.IO.Path, so any Path
                    // member used here refers to the string.
                    string Path = null;
                    string DevicePath = null;

                    PowerShell ps_cmd = ps.AddCommand("Get-Volume");
                    ps_cmd.AddParameter("DriveLetter", DriveLetter);
                    foreach (PSObject psObject in ps_cmd.Invoke())
                    {
                        // If several volumes come back the last Path wins. A null Path value makes
                        // ToString throw, and the catch reports failure.
                        Path = psObject.Members["Path"].Value.ToString();
                    }
                    ps.Commands.Clear();
                    if (Path == null)
                    {
                        return false;
                    }
                    // Only one trailing backslash is removed before the path is used as
                    // Get-DiskImage's DevicePath.
                    if (Path.EndsWith(@"\"))
                    {
                        DevicePath = Path.Substring(0, Path.Length - 1);
                    }
                    else
                    {
                        DevicePath = Path;
                    }

                    ps_cmd = ps.AddCommand("Get-DiskImage");
                    ps_cmd.AddParameter("DevicePath", DevicePath);
                    foreach (var psObject in ps_cmd.Invoke())
                    {
                        ImagePath = psObject.Members["ImagePath"].Value.ToString();
                    }

                    ps.Commands.Clear();
                    if (ImagePath == null)
                    {
                        return false;
                    }

                    ps_cmd = ps.AddCommand("Dismount-DiskImage");
                    ps_cmd.AddParameter("ImagePath", ImagePath);
                    ps_cmd.Invoke();
                    ps.Commands.Clear();

                    // If the root still answers Directory.Exists after the dismount, the result
                    // counts as failure.
                    if (Directory.Exists(DriveLetter + @":\"))
                    {
                        ret = false;
                    }
                }
            }
            catch (Exception ex)
            {
                err_msg = "他ツールでマウントした場合、このツールではアンマウントできない可能性があります。\n" + ex.Message;
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// powershellのバージョンチェック
        /// </summary>
        /// <param name="more_ver">対象バージョン</param>
        /// <returns>比較結果</returns>
        public static bool ps_version_check(float more_ver)
        {
            // First requires the reference System.Management.Automation.dll at a fixed Program
            // Files (x86) path, and returns false without it. Then Get-Host | Select-Object runs,
            // and its Version text is parsed with common.float_str_judge and compared with
            // more_ver. Exceptions are rethrown to the caller.
            bool ret = false;
            try
            {
                if (!System.IO.File.Exists(@"C:\Program Files (x86)\Reference Assemblies\Microsoft\WindowsPowerShell\3.0\" + "System.Management.Automation.dll"))
                {
                    return false;
                }

                using (PowerShell ps = PowerShell.Create())
                {
                    string version = string.Empty;

                    Pipeline pipe = ps.Runspace.CreatePipeline();
                    pipe.Commands.Add("Get-Host");
                    pipe.Commands.Add("Select-Object");

                    foreach (PSObject psObject in pipe.Invoke())
                    {
                        // Select-Object with no arguments passes the host object through, so
                        // Version is the host's version. With several results, the last one is
                        // used.
                        version = psObject.Members["Version"].Value.ToString();
                    }
                    pipe.Commands.Clear();

                    float ver = 0;
                    // The parse must report success with a positive return, and the parsed value
                    // must be at least more_ver; for example, a parsed 5.1 passes a check for
                    // 5.1f.
                    if (0 < common.float_str_judge(version, ref ver))
                    {
                        if(ver >= more_ver)
                        {
                            ret = true;
                        }
                    }
                }
            }
            catch
            {
                throw;
            }
            return ret;
        }


        /// <summary>
        /// ドライブ取り出し
        /// </summary>
        /// <param name="drive_path">ドライブパス</param>
        /// <param name="kind">取り出し種類</param>
        /// <returns>判定</returns>
        public static bool drive_eject_or_load(string drive_path, Eject_Kind kind)
        {
            bool ret = false;
            // The DriveInfo is built before any check, so a path it rejects throws to the caller.
            DriveInfo drive = new DriveInfo(drive_path);

            // eject_possible never returns safe_removal, so that value is substituted only when it
            // was requested and safe_possible agrees. Every other kind must equal eject_possible's
            // current answer exactly.
            Eject_Kind now = eject_possible(drive_path);
            if (kind == Eject_Kind.safe_removal && safe_possible(drive_path))
            {
                now = Eject_Kind.safe_removal;
            }

            if (now != kind)
            {
                // The assignment inside the call stores the refusal in err_msg and shows it in the
                // same step. Eject_String is indexed by the enum value, so its order must match
                // Eject_Kind.
                MessageBox.Show(err_msg = "現在「" + Eject_String[(int)kind] + "」はできません。", Eject_String[(int)kind] + "エラー", MessageBoxButtons.OK);
                return false;
            }
            try
            {
                if (kind == Eject_Kind.unmount)
                {
                    ret = unmount_proc(drive_path);
                    if (!ret)
                    {
                        MessageBox.Show("「" + drive_path + "」のアンマウントに失敗しました。\n" + err_msg, "アンマウントエラー", MessageBoxButtons.OK);
                        return false;
                    }
                }
                else if (kind == Eject_Kind.open || kind == Eject_Kind.removal)
                {
                    try
                    {
                        // Eject, a DriveInfo extension, serves both tray open and media removal.
                        // Its errors are shown in a message box titled by kind, and ret stays
                        // false.
                        drive.Eject();
                        ret = true;
                    }
                    catch (Exception ex)
                    {
                        string title = kind == Eject_Kind.open ? "トレイオープン" : "取り出し";
                        MessageBox.Show(ex.Message, title, MessageBoxButtons.OK);
                    }
                }
                else if (kind == Eject_Kind.close)
                {
                    // Load, a DriveInfo extension, closes the tray. Its exceptions fall to the
                    // outer catch and give false without a message.
                    drive.Load();
                    ret = true;
                }
                else if (kind == Eject_Kind.safe_removal)
                {
                    string msg;
                    // RemoveDriveTools.RemoveDrive receives the "E:" form from
                    // path_to_driveLetter, and a message box reports the outcome either way.
                    if (RemoveDriveTools.RemoveDrive(path_to_driveLetter(drive_path)))
                    {
                        msg = "ドライブ「" + drive_path + "」を安全に取り外しました。";
                        ret = true;
                    }
                    else
                    {
                        msg = "ドライブ「" + drive_path + "」の安全な取り外しに失敗しました。\n\n※カードリーダーなど複数のドライブがマウントされる機器では、失敗する可能性があります。その場合は、「取り出し」を使用してください。";
                    }
                    MessageBox.Show(msg, "安全な取り外し", MessageBoxButtons.OK);
                }
            }
            catch
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// ドライブ異常時の処理（ドライブチェックエラー時に呼び出し）
        /// </summary>
        /// <param name="drive_path">ドライブパス</param>
        /// <returns>判定</returns>
        public static bool drive_failure_proc(string drive_path)
        {
            // Called after a drive check fails. If the path now exists (checked with the timeout
            // cache), it returns true at once, and a path that is not a root returns false.
            // Otherwise it explains the drive's state in a message box titled by drive type, and
            // may offer to close or open a CD tray, format a fixed drive, or load a removable one.
            // The result tells the caller whether to carry on.
            bool ret = true;

            string out_msg = string.Empty;
            string title = string.Empty;

            if (Exists(drive_path, true))
            {
                return true;
            }

            if (!is_drive_path(drive_path))
            {
                return false;
            }

            DriveInfo drive = new DriveInfo(drive_path);

            // The title is only used in message boxes; network drives get a title here but fall
            // into the default case of the second switch.
            switch (drive.DriveType)
            {
                case DriveType.CDRom:
                    title = "CD/DVD/Blu-rayドライブ";
                    break;
                case DriveType.Fixed:
                    title = "固定ディスク";
                    break;
                case DriveType.Removable:
                    title = "リムーバブルディスク";
                    break;
                case DriveType.Ram:
                    title = "RAMディスク";
                    break;
                case DriveType.Network:
                    title = "ネットラークドライブ";
                    break;
                case DriveType.Unknown:
                default:
                    title = "不明なドライブ";
                    break;
            }

            try
            {
                switch (drive.DriveType)
                {
                    case DriveType.CDRom:
                        // When media is present, the IMAPI2 query decides. A physically or
                        // heuristically blank disc is reported with its free space and returns
                        // true; any other disc is reported as unusable and returns false.
                        if (InMedia_IsReady(drive, true))
                        {
                            Media_Info media = new Media_Info();

                            //正常にメディアが入っていない時
                            if (!get_media_info(drive.Name, ref media))
                            {
                                // err_msg here holds the COMException text from get_media_info, or
                                // whatever earlier call last set it when the recorder was not
                                // found.
                                out_msg = "メディア情報取得エラー\n" + err_msg;
                                MessageBox.Show(out_msg, title, MessageBoxButtons.OK);
                                return false;
                            }

                            if (media.disc_Physically_blank || media.disc_Heuristically_blank)
                            {
                                out_msg = "ドライブ「" + drive.Name + "」に「" + media.media_type + "」のブランクディスクが入っています。\n現状、書き込みには対応しておりません。\n\n空き容量：" + media.free_disc_size.ToString() + "byte";
                                MessageBox.Show(out_msg, title, MessageBoxButtons.OK);
                                ret = true;
                            }
                            else
                            {
                                out_msg = "ドライブ「" + drive.Name + "」に「" + media.media_type + "」のディスクが入っていますが、使用できない状態です。";
                                MessageBox.Show(out_msg, title + "エラー", MessageBoxButtons.OK);
                                ret = false;
                            }
                        }
                        //仮想CDドライブの場合は表示しない
                        else
                        {
                            // A virtual drive without media gets no message and returns true.
                            if (!Is_virtual_cd(drive_path))
                            {
                                if (drive.IsTrayOpened())
                                {
                                    // With the tray open and MCI allowing ejection, the user may
                                    // close it; either answer leaves the result true. The branch
                                    // for a closed tray works the same way, offering to open it
                                    // instead.
                                    if (cd_eject_possible(drive.Name))
                                    {
                                        out_msg = "ドライブ「" + drive.Name + "」のトレイが開いています。トレイを閉じますか？";
                                        if (DialogResult.Yes == MessageBox.Show(out_msg, title, MessageBoxButtons.YesNo))
                                        {
                                            //トレイを閉じる
                                            drive.Load();
                                        }
                                    }
                                    else
                                    {
                                        out_msg = "ドライブ「" + drive.Name + "」の準備ができていません。";
                                        MessageBox.Show(out_msg, title, MessageBoxButtons.OK);
                                        ret = false;
                                    }
                                }
                                else
                                {
                                    if (cd_eject_possible(drive.Name))
                                    {
                                        out_msg = "ドライブ「" + drive.Name + "」にメディアが入っておりません。トレイをオープンしますか？";
                                        if (DialogResult.Yes == MessageBox.Show(out_msg, title, MessageBoxButtons.YesNo))
                                        {
                                            //トレイを開く
                                            drive.Eject();
                                        }
                                    }
                                    else
                                    {
                                        out_msg = "ドライブ「" + drive.Name + "」の準備ができていません。";
                                        MessageBox.Show(out_msg, title, MessageBoxButtons.OK);
                                        ret = false;
                                    }
                                }
                            }
                        }
                        break;
                    case DriveType.Fixed:
                        // Only a Yes answer leads to format_drive, and its true result only means
                        // the format dialog was started.
                        out_msg = "ドライブ「" + drive.Name + "」の準備ができていません。フォーマットしますか？\n\n※メディアの有無は確認しておりません。";

                        if (DialogResult.Yes == MessageBox.Show(out_msg, "フォーマット", MessageBoxButtons.YesNo))
                        {
                            ret = format_drive(drive.Name);
                        }
                        else
                        {
                            ret = false;
                        }

                        break;
                    case DriveType.Removable:
                        // For a removable drive with media, Load is offered as a remount. The
                        // result stays true whether the user agrees or not, and also when no media
                        // is present.
                        if (InMedia_IsReady(drive, true))
                        {
                            out_msg = "ドライブ「" + drive.Name + "」にメディアが入っていますが、使用できない状態です。マウントを試みますか？";
                            if (DialogResult.Yes == MessageBox.Show(out_msg, title + "エラー", MessageBoxButtons.YesNo))
                            {
                                drive.Load();       // マウント
                            }
                        }
                        else
                        {
                            out_msg = "ドライブ「" + drive.Name + "」にメディアが入っておりません。";
                            MessageBox.Show(out_msg, title, MessageBoxButtons.OK);
                        }
                        break;
                    case DriveType.Unknown:
                    case DriveType.Ram:
                    default:
                        // Unknown, RAM, network and any other type get a not-ready message and
                        // return false.
                        out_msg = "ドライブ「" + drive.Name + "」の準備ができていません。";
                        MessageBox.Show(out_msg, title, MessageBoxButtons.OK);
                        ret = false;
                        break;
                }
            }
            catch
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// cdドライブのトレイをオープンする。
        /// </summary>
        /// <param name="drive_path">指定パス</param>
        /// <returns>成否判定</returns>
        public static bool cd_eject(string drive_path)
        {
            // Uses MCI through winmm: it opens the drive as a cdaudio device under the alias
            // "orator", asks whether the device can eject, and sends door open if that query
            // returns 0. The alias is closed at the end in both cases, so it is free for the next
            // call. Drives that are not CD-ROMs get no command and return true.
            bool ret = true;
            try
            {
                DriveInfo drive = new DriveInfo(drive_path);

                if (drive.DriveType == DriveType.CDRom)
                {
                    //ドライブのオープン
                    mciSendString("open " + drive_path + " type cdaudio alias orator", null, 0, IntPtr.Zero);

                    // device が eject 出来るかどうか
                    if (0 == mciSendString("capability orator can eject", null, 0, IntPtr.Zero))
                    {
                        // トレイオープン
                        mciSendString("set orator door open", null, 0, IntPtr.Zero);
                    }
                    else
                    {
                        ret = false;
                    }

                    // 終了
                    mciSendString("close orator", null, 0, IntPtr.Zero);
                }
            }
            catch
            {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// cdドライブのトレイオープン可判定
        /// </summary>
        /// <param name="drive_path">指定パス</param>
        /// <returns>判定</returns>
        public static bool cd_eject_possible(string drive_path)
        {
            // Runs the same MCI sequence as cd_eject but without the door command. Drives that are
            // not CD-ROMs report true, and any exception gives false.
            bool ret = true;

            try
            {
                DriveInfo drive = new DriveInfo(drive_path);

                if (drive.DriveType == DriveType.CDRom)
                {
                    //ドライブのオープン
                    mciSendString("open " + drive_path + " type cdaudio alias orator", null, 0, IntPtr.Zero);

                    // device が eject 出来るかどうか
                    if (0 == mciSendString("capability orator can eject", null, 0, IntPtr.Zero))
                    {
                        ret = true;	// Eject device.
                    }
                    else
                    {
                        ret = false;	// could not eject device.
                    }

                    // 終了
                    mciSendString("close orator", null, 0, IntPtr.Zero);
                }
            }
            catch
            {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// mciSendString returns 0 on success and an MCI error code otherwise. A null buffer of
        /// size 0 discards any returned text, and a zero callback handle means no window gets
        /// notifications.
        /// </summary>
        [DllImport("winmm", CharSet = CharSet.Auto)]
        static extern int mciSendString(
          string command,
          StringBuilder buffer,
          int bufferSize,
          IntPtr hwndCallback
        );

        /// <summary>
        /// Maps the IMAPI2 physical media type to the text stored in media_info.media_type. Any
        /// value not listed here gives "Unknown Media Type".
        /// </summary>
        public static string GetMediaTypeString(IMAPI2.Interop.IMAPI_MEDIA_PHYSICAL_TYPE mediaType)
        {
            switch (mediaType)
            {
                case IMAPI2.Interop.IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_CDROM:
                    return "CD-ROM";
                case IMAPI2.Interop.IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_CDR:
                    return "CD-R";
                case IMAPI2.Interop.IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_CDRW:
                    return "CD-RW";
                case IMAPI2.Interop.IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_DVDROM:
                    return "DVD-ROM";
                case IMAPI2.Interop.IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_DVDRAM:
                    return "DVD-RAM";
                case IMAPI2.Interop.IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_DVDPLUSR:
                    return "DVD+R";
                case IMAPI2.Interop.IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_DVDPLUSRW:
                    return "DVD+RW";
                case IMAPI2.Interop.IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_DVDPLUSR_DUALLAYER:
                    return "DVD+R Dual Layer";
                case IMAPI2.Interop.IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_DVDDASHR:
                    return "DVD-R";
                case IMAPI2.Interop.IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_DVDDASHRW:
                    return "DVD-RW";
                case IMAPI2.Interop.IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_DVDDASHR_DUALLAYER:
                    return "DVD-R Dual Layer";
                case IMAPI2.Interop.IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_DISK:
                    return "random-access writes";
                case IMAPI2.Interop.IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_DVDPLUSRW_DUALLAYER:
                    return "DVD+RW DL";
                case IMAPI2.Interop.IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_HDDVDROM:
                    return "HD DVD-ROM";
                case IMAPI2.Interop.IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_HDDVDR:
                    return "HD DVD-R";
                case IMAPI2.Interop.IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_HDDVDRAM:
                    return "HD DVD-RAM";
                case IMAPI2.Interop.IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_BDROM:
                    return "Blu-ray DVD (BD-ROM)";
                case IMAPI2.Interop.IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_BDR:
                    return "Blu-ray media";
                case IMAPI2.Interop.IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_BDRE:
                    return "Blu-ray Rewritable media";
                default:
                    return "Unknown Media Type";
            }
        }

        /// <summary>
        /// cdドライブのメディア情報
        /// </summary>
        public class Media_Info
        {
            /// <summary>
            /// get_media_info fills these fields. Sizes are in bytes, counted as blocks times 2048,
            /// and stay 0 for unsupported media. drive_failure_proc reads the two blank flags to
            /// decide whether to report a blank disc.
            /// </summary>
            public string media_type = string.Empty;
            public long total_disc_size = 0;
            public long free_disc_size = 0;
            public bool disc_exists = false;
            public bool disc_Heuristically_blank = false;
            public bool disc_Physically_blank = false;
        }

        /// <summary>
        /// cdドライブのメディア情報取得
        /// </summary>
        /// <param name="drive_path">ドライブ指定パス</param>
        /// <param name="media_info">情報格納領域</param>
        /// <returns>成否判定</returns>
        public static bool get_media_info(string drive_path, ref Media_Info media_info)
        {
            // Finds the IMAPI2 recorder whose VolumePathNames include drive_path (compared with
            // path_equals, so "E:\" style), then reads the media through MsftDiscFormat2Data.
            // Returns false if no recorder matches, if enumeration throws, or on a COMException
            // while reading, which also sets err_msg. Unsupported media still returns true, with
            // disc_exists telling whether a media type could be read.
            IMAPI2.Interop.IDiscRecorder2 drive = null;
            bool is_work = false;

            IMAPI2.Interop.IDiscMaster2 discMaster;
            discMaster = (IMAPI2.Interop.IDiscMaster2)new IMAPI2.Interop.MsftDiscMaster2();

            try
            {
                for (int i = 0; i < discMaster.Count; ++i)
                {
                    string recorderUniqueId = discMaster[i];
                    drive = (IMAPI2.Interop.IDiscRecorder2)new IMAPI2.Interop.MsftDiscRecorder2();
                    drive.InitializeDiscRecorder(recorderUniqueId);

                    foreach (var DriveLetter in drive.VolumePathNames)
                    {
                        if (common_path.path_equals(drive_path, DriveLetter))
                        {
                            is_work = true;
                            break;
                        }
                    }
                    if (is_work)
                    {
                        break;
                    }
                    // Recorders that do not match are released inside the loop. The matching one
                    // stays in drive for the reading step and is released in the finally block
                    // below.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(drive);
                }
            }
            catch
            {
                if (discMaster != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(discMaster);
                }
                if (drive != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(drive);
                }
                return false;
            }

            if (!is_work)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(discMaster);
                return false;
            }

            IMAPI2.Interop.IFileSystemImage fileSystemImage = null;
            IMAPI2.Interop.IDiscFormat2Data discFormatData = null;
            try
            {
                discFormatData = new IMAPI2.Interop.MsftDiscFormat2Data();
                // Binds the recorder, so the media queries that follow read this drive.
                discFormatData.Recorder = drive;

                if (discFormatData.IsCurrentMediaSupported(drive))
                {
                    media_info.disc_exists = true;

                    var mediaType = discFormatData.CurrentPhysicalMediaType;
                    media_info.media_type = GetMediaTypeString(mediaType);
                    media_info.disc_Heuristically_blank = discFormatData.MediaHeuristicallyBlank;
                    media_info.disc_Physically_blank = discFormatData.MediaPhysicallyBlank;

                    fileSystemImage = new IMAPI2.Interop.MsftFileSystemImage();
                    fileSystemImage.ChooseImageDefaultsForMediaType(mediaType);

                    long freeMediaBlocks = fileSystemImage.FreeMediaBlocks;
                    // total_disc_size counts the free blocks of an empty image laid out for this
                    // media type; for example, 1000 blocks give 2,048,000 bytes.
                    media_info.total_disc_size = 2048L * freeMediaBlocks;

                    // For a disc that already holds data, importing its sessions makes
                    // FreeMediaBlocks reflect only the space left after them. A heuristically
                    // blank disc reuses the total instead.
                    if (discFormatData.MediaHeuristicallyBlank == false)
                    {
                        // Import the existing sessions on the disc. Note if there is no existing session, it will
                        // not fail
                        fileSystemImage.MultisessionInterfaces = discFormatData.MultisessionInterfaces;
                        fileSystemImage.ImportFileSystem();
                        long extraFreeBlocks = fileSystemImage.FreeMediaBlocks;
                        media_info.free_disc_size = 2048L * extraFreeBlocks;
                    }
                    else
                    {
                        media_info.free_disc_size = media_info.total_disc_size;
                    }
                }
                else
                {
                    media_info.total_disc_size = 0;
                    media_info.free_disc_size = 0;
                    try
                    {
                        // For unsupported media the sizes stay 0. If even the media type cannot be
                        // read, the disc is treated as absent.
                        var mediaType = discFormatData.CurrentPhysicalMediaType;
                        media_info.media_type = GetMediaTypeString(mediaType);
                        media_info.disc_exists = true;
                    }
                    catch
                    {
                        media_info.disc_exists = false;
                    }
                }
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                err_msg = ex.Message;
                return false;
            }
            finally
            {
                // This runs both on success and after the COMException return, and releases all
                // four COM objects. The early returns before this try release discMaster
                // themselves.
                if (discFormatData != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(discFormatData);
                }
                if (fileSystemImage != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(fileSystemImage);
                }
                if (discMaster != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(discMaster);
                }
                if (drive != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(drive);
                }
            }
            return true;
        }

        /// <summary>
        /// ドライブをフォーマットする
        /// </summary>
        /// <param name="drive_path">指定パス</param>
        /// <returns>成否判定</returns>
        public static bool format_drive(string drive_path)
        {
            // Validates the letter, refuses the system drive, then starts format_proc on a
            // background task and returns true at once. So true only means the format dialog was
            // launched, and completion is signalled through update_callBack alone.
            string DriveLetter = path_to_driveLetter(drive_path);

            if (string.IsNullOrEmpty(DriveLetter))
            {
                MessageBox.Show("パス「" + drive_path + "」はドライブレターに変換できませんでした。",
                  "ドライブレター指定エラー", MessageBoxButtons.OK);
                return false;
            }

            // index is the letter's position in common.a_to_z_str and goes straight to
            // SHFormatDrive, which numbers drives from 0 for A. So 'C' must sit at index 2 in that
            // array.
            int index = Array.IndexOf(common.a_to_z_str, DriveLetter[0]);
            if (index < 0)
            {
                MessageBox.Show("ドライブレター「" + DriveLetter + "」は認識できません。",
                  "ドライブレター指定エラー", MessageBoxButtons.OK);
                return false;
            }

            string system_drive = get_system_drive();
            // Both sides are two-character strings, so "C:" from windir is compared with "C:" from
            // path_to_driveLetter.
            if (system_drive == DriveLetter)
            {
                MessageBox.Show("システムのインストールされたドライブ「" + system_drive + "」はフォーマットできません。",
                  "フォーマットエラー", MessageBoxButtons.OK);
                return false;
            }

            Task task = Task.Factory.StartNew(() =>
            {
                format_proc(index);
            });

            return true;
        }

        private static void format_proc(int index)
        {
            // A zero hwnd leaves the shell dialog without an owner window. SHFormatDrive blocks
            // this task until the dialog closes, and its result code is not examined.
            // update_callBack then receives the drive root built from the same index; for example,
            // 'E' at index 4 gives "E:", which is passed through path_clean.
            IntPtr hwnd = IntPtr.Zero;
            int drive = index;
            int formatID = SHFMT_ID_DEFAULT;

            uint res = common_drive.SHFormatDrive(hwnd, drive, formatID, SHFMT_OPT_FULL);

            if (update_callBack != null)
            {
                update_callBack(SelbeZa.common_path.path_clean(SelbeZa.common.a_to_z_str[index] + Path.VolumeSeparatorChar.ToString()));
            }
        }


        [DllImport("shell32.dll", SetLastError = false)]
        static extern uint SHFormatDrive(
               IntPtr hwnd,
               int drive,
               int formatID,
               int options);

        /// <summary>
        /// ファイルのプロパティダイアログ表示
        /// </summary>
        /// <param name="path">対象パス</param>
        public static void property_dialog(string path)
        {
            // Asks the shell for the properties sheet of a file path, with no owner window and an
            // empty page name. The outcome is only written to the console, so callers get no
            // result.
            bool result;

            IntPtr howner = new IntPtr();
            string objectname = path;

            try
            {
                // A missing shell32 entry point or DLL (DllNotFoundException) counts as failure,
                // while other exceptions reach the caller.
                result = SHObjectProperties(howner, SHOP_FILEPATH, objectname, string.Empty);
            }
            catch (DllNotFoundException)
            {
                result = false;
            }
            if (result == true)
            {
                Console.WriteLine("成功しました");
            }
            else
            {
                Console.WriteLine("失敗しました");
            }
        }

        [DllImport("shell32.dll", EntryPoint = "SHObjectProperties", CharSet = CharSet.Unicode, SetLastError = false)]
        static extern bool SHObjectProperties(
            IntPtr hwnd,
            uint shopObjectType,
            [MarshalAs(UnmanagedType.LPWStr)] string pszObjectName,
            [MarshalAs(UnmanagedType.LPWStr)] string pszPropertyPage);

        /// <summary>
        /// windirからで取得
        /// </summary>
        /// <returns>システムドライブ</returns>
        public static string get_system_drive()
        {
            // Tries windir, then SystemRoot, taking the first two characters, so "C:\Windows"
            // gives "C:". A missing variable returns null, its Length throws, and the next source
            // is tried.
            try
            {
                string str = System.Environment.GetEnvironmentVariable("windir");
                if (str.Length >= 2)
                {
                    return str.Substring(0, 2);
                }
            }
            catch { }

            try
            {
                string str = System.Environment.GetEnvironmentVariable("SystemRoot");
                if (str.Length >= 2)
                {
                    return str.Substring(0, 2);
                }
            }
            catch { }

            try
            {
                // SystemDrive is returned as is, so the result is null when all three variables
                // are missing; GetEnvironmentVariable returns null rather than throwing in that
                // case.
                return System.Environment.GetEnvironmentVariable("SystemDrive");
            }
            catch { }

            return string.Empty;
        }
    }
}
