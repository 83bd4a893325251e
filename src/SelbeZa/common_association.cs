/*
 * Looks up and changes Windows file-type associations for this application. The lookups use the
 * shell APIs AssocQueryString, FindExecutable and SearchPath, together with reads of
 * HKEY_CLASSES_ROOT. Find_Extension_Association_File chains them as fallbacks and trims a command
 * line down to its program part. The setters register a ProgID named after Application.ProductName
 * (set_tool_association), point an extension at that ProgID (set_extension_association), and
 * adjust the per-user Explorer FileExts keys through open_setting_proc. The delete methods undo
 * these steps. Registry errors are caught and reported as false or null, apart from the few
 * lookups that let exceptions through.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using System.IO.Compression;
using System.Runtime.InteropServices;

namespace SelbeZa
{
    class common_association
    {
        /// <summary>
        /// Windows ASSOCF flag values for AssocQueryString, so the numbers must stay as listed.
        /// Init_ByExeName and Open_ByExeName share 0x2, and the shown code passes only
        /// Init_IgnoreUnknown.
        /// </summary>
        [Flags]
        private enum AssocF
        {
            None = 0,
            Init_NoRemapCLSID = 0x1,
            Init_ByExeName = 0x2,
            Open_ByExeName = 0x2,
            Init_DefaultToStar = 0x4,
            Init_DefaultToFolder = 0x8,
            NoUserSettings = 0x10,
            NoTruncate = 0x20,
            Verify = 0x40,
            RemapRunDll = 0x80,
            NoFixUps = 0x100,
            IgnoreBaseClass = 0x200,
            Init_IgnoreUnknown = 0x400,
            Init_FixedProgId = 0x800,
            IsProtocol = 0x1000,
            InitForFile = 0x2000,
        }

        /// <summary>
        /// Windows ASSOCSTR values. Numbering starts at 1 and each following member counts up, so
        /// Executable is 2. Inserting or reordering members would shift the values passed to the
        /// API.
        /// </summary>
        private enum AssocStr
        {
            Command = 1,
            Executable,
            FriendlyDocName,
            FriendlyAppName,
            NoOpen,
            ShellNewValue,
            DDECommand,
            DDEIfExec,
            DDEApplication,
            DDETopic,
            InfoTip,
            QuickTip,
            TileInfo,
            ContentType,
            DefaultIcon,
            ShellExtension,
            DropTarget,
            DelegateExecute,
            SupportedUriProtocols,
            Max,
        }

        /// <summary>
        /// Returns a value greater than 32 on success, and the result buffer receives the
        /// executable path.
        /// </summary>
        [DllImport("shell32.dll", CharSet = CharSet.Ansi)]
        private static extern int FindExecutable(string lpFile, string lpDirectory, StringBuilder lpResult);
        /// <summary>
        /// Called twice: once with a null buffer so pcchOut receives the needed size in characters,
        /// then with a buffer of that size.
        /// </summary>
        [DllImport("Shlwapi.dll", CharSet = CharSet.Auto, SetLastError = true)]        //SetLastError を .NET Framework がアタッチできるように宣言
        private static extern uint AssocQueryString(AssocF flags, AssocStr str, string pszAssoc, string pszExtra,[Out] StringBuilder pszOut, [In, Out]ref uint pcchOut);
        /// <summary>
        /// With a zero buffer length it returns the needed size, including the terminator, and 0
        /// when the file is not found.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern uint SearchPath([In] string lpPath, [In] string lpFileName, [In] string lpExtension, uint nBufferLength, StringBuilder lpBuffer, IntPtr lpFilePart);

        /// <summary>
        /// 拡張子の実行プログラムを取得する
        /// </summary>
        /// <param name="extension">拡張子</param>
        /// <returns>プログラムパス</returns>
        public static string Find_Extension_Association_File(string extension, string file_path = null)
        {
            // Tries AssocQueryString first. If it finds nothing, it tries FindExecutable on
            // file_path when one is given, and then the registry "open" command.
            string temp = FindAssociatedExecutable(extension);

            if (string.IsNullOrEmpty(temp))
            {
                //拡張子で実行プログラムが見つからならば直接実行ファイル
                if (!string.IsNullOrEmpty(file_path))
                {
                    temp = Find_Executable_File(file_path);
                }
                //それでも見つからなければ、コマンドで検索するが、コマンドの「executable」を取得する

                if (string.IsNullOrEmpty(temp))
                {
                    temp = FindAssociatedCommand(extension);
                }

                int pos = -1;
                if (!string.IsNullOrEmpty(temp))
                {
                    // A command line is cut before its "%1" argument, and before the quote in
                    // front of "%1" when it is quoted, then trailing whitespace is trimmed.
                    // Example: "\"C:\\app.exe\" \"%1\"" becomes "\"C:\\app.exe\"", with the quotes
                    // around the path kept.
                    if (-1 != (pos = temp.IndexOf("%1")))
                    {
                        int quot_pos = -1;
                        //コマンド中の「"%1"」は、executableに含まれている」
                        if (-1 != (quot_pos = temp.IndexOf("\"%1\"")))
                        {
                            temp = temp.Substring(0, quot_pos);
                        }
                        else
                        {
                            temp = temp.Substring(0, pos);
                        }
                        temp = temp.TrimEnd(null);
                    }
                }
            }
            return temp;
        }

        public static string Find_Executable_File(string file_path)
        {
            //実行可能なファイル名を取得する。
            StringBuilder _executablePath = new StringBuilder(255);
            // A return of 32 or less is an error code, and the method reports it as null.
            if ((32 >= FindExecutable(file_path, null, _executablePath)))
            {
                return null;
            }
            //プログラムの保存先パスを取得
            return _executablePath.ToString();
        }

        /// <summary>
        /// 関連づけられた実行可能ファイルの名前を取得する
        /// </summary>
        /// <param name="extension">拡張子</param>
        /// <returns>ファイル名</returns>
        public static string FindAssociatedExecutable(string extension)
        {
            uint sz = 0U;

            //1)バッファサイズを取得
            AssocQueryString(AssocF.Init_IgnoreUnknown, AssocStr.Executable, extension, null, null, ref sz);
            // A size of 0 means no executable is associated, so the second call is skipped.
            if (0 == sz)
            {
                return null;
            }

            //2）結果バッファグを作成
            StringBuilder sb = new StringBuilder((int)sz);

            //3) 関连付けられた実行可能ファイルの名前を取得
            AssocQueryString(AssocF.Init_IgnoreUnknown, AssocStr.Executable, extension, null, sb, ref sz);

            // The return values of both calls are ignored, so the result is whatever the second
            // call left in the buffer.
            return sb.ToString();
        }

        /// <summary>
        /// プログラム・パスを取得
        /// </summary>
        /// <param name="exec_file">プログラム名</param>
        /// <param name="path">パス</param>
        /// <param name="extension">拡張子</param>
        /// <returns>プログラム・パス</returns>
        public static string File_Exec_path(string exec_file, string path = null, string extension = null)
        {
            //必要なバッファーサイズを調べる
            uint bufSize = SearchPath(path, exec_file, extension, 0, null, IntPtr.Zero);


            //バッファーを確保して取得する
            StringBuilder buf = new StringBuilder((int)bufSize);
            // When the file is not found, the size from the first call is 0, and the result is an
            // empty string rather than null.
            SearchPath(path, exec_file, extension, (uint)buf.Capacity, buf, IntPtr.Zero);

            return buf.ToString();
        }

        /// <summary>
        /// Could not find registered application for the given file extension(指定されたファイルの拡張子で登録されているアプリケーションが見つからなかった)にならないように
        /// 拡張子の実行プログラムを取得する
        /// </summary>
        /// <param name="extension">拡張子</param>
        /// <returns>プログラムコマンド文字列</returns>
        public static string FindAssociatedCommand(string extension)
        {
            return FindAssociatedCommand(extension, "open");
        }

        /// <summary>
        /// Could not find registered application for the given file extension(指定されたファイルの拡張子で登録されているアプリケーションが見つからなかった)にならないように
        /// 拡張子の実行プログラムを取得する
        /// </summary>
        /// <param name="extension">拡張子</param>
        /// <param name="extra">オープン・プリント等</param>
        /// <returns>プログラムコマンド文字列</returns>
        // OpenSubKey(拡張子) → OpenSubKey(ProgId) → OpenSubKey($"{ProgId}\\shell\\{extra}\\command")
        public static string FindAssociatedCommand(string extension, string extra)
        {
            // Reads a shell command placed directly under the extension key when one exists.
            // Otherwise the extension's default value is taken as a ProgID and its command is
            // read, and null is returned when there is no ProgID.
            if (ExistClassesRootKey(extension + @"\shell"))
                return GetShellCommandFromClassesRoot(extension, extra);
            string fileType = GetDefaultValueFromClassesRoot(extension);
            if (string.IsNullOrEmpty(fileType))
                return null;
            return GetShellCommandFromClassesRoot(fileType, extra);
        }

        /// <summary>
        /// HKEY_CLASSES_ROOT下のsubkeyが存在するかどうか
        /// </summary>
        /// <param name="keyName">keyName</param>
        /// <returns></returns>
        private static bool ExistClassesRootKey(string keyName)
        {
            RegistryKey key = Registry.ClassesRoot.OpenSubKey(keyName);
            if (key == null)
                return false;
            key.Close();
            return true;
        }

        /// <summary>
        /// HKEY_CLASSES_ROOT下のsubkeyのDefault値を取得する
        /// </summary>
        /// <param name="keyName">keyName</param>
        /// <returns></returns>
        private static string GetDefaultValueFromClassesRoot(string keyName)
        {
            RegistryKey key = Registry.ClassesRoot.OpenSubKey(keyName);
            if (key == null)
                return null;
            // Returns null when the key is missing, and an empty string when the key has no
            // default value.
            string value = (string)key.GetValue(string.Empty, string.Empty);
            key.Close();
            return value;
        }

        /// <summary>
        /// HKEY_CLASSES_ROOT下のsubkeyのshellのcommandのDefault値を取得する
        /// </summary>
        /// <param name="fileType">ProgID</param>
        /// <param name="extra">オープン・プリント等</param>
        /// <returns>ProgIDに関連付けられたプログラムのコマンド</returns>
        private static string GetShellCommandFromClassesRoot(string fileType, string extra)
        {
            // An empty verb is replaced by the first entry of the shell key's default value, so
            // "open,print" gives "open". If that entry is also empty, "open" is used.
            if (extra.Length == 0)
            {
                extra = GetDefaultValueFromClassesRoot(fileType + @"\shell").Split(',')[0];
                if (extra.Length == 0)
                    extra = "open";
            }
            return GetDefaultValueFromClassesRoot(string.Format(@"{0}\shell\{1}\command", fileType, extra));
        }

        /// <summary>
        /// 拡張子の関連付け
        /// </summary>
        /// <param name="extension">拡張子</param>
        /// <param name="backup_flg">退避するかどうか</param>
        /// <returns>成否</returns>
        public static bool set_extension_association(string extension, bool backup_flg)
        {
            // Points the lowercased extension at the ProgID named after Application.ProductName,
            // then updates the per-user Explorer lists. An empty extension returns false, and any
            // registry exception also ends in false.
            bool ret = true;
            if (string.IsNullOrEmpty(extension))
            {
                return false;
            }
            string ext = extension.ToLower();
            try
            {
                string app_name = Application.ProductName;

                RegistryKey rk = Registry.ClassesRoot;

                // With backup_flg, the extension key must already exist, or the method returns
                // false without writing anything. Its current default value is saved as "Backup"
                // so that del_extension_association can restore it.
                if (backup_flg)
                {
                    RegistryKey rk_temp = rk.OpenSubKey(ext);
                    if(null == rk_temp)
                    {
                        return false;
                    }
                    string pre_name = (string)rk_temp.GetValue("");
                    rk_temp.Close();

                    rk_temp = rk.CreateSubKey(ext);
                    rk_temp.SetValue("Backup", pre_name);
                    rk_temp.Close();
                }

                RegistryKey rk_temp1 = rk.CreateSubKey(ext);
                rk_temp1.SetValue("", app_name);
                rk_temp1.Close();

                // The overall result is that of open_setting_proc, because the HKEY_CLASSES_ROOT
                // writes above either succeeded or threw.
                ret = open_setting_proc(ext, true);
            }
            catch
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// 拡張子の関連付けを取得
        /// </summary>
        /// <param name="extension">拡張子</param>
        /// <returns>取得できたならば文字列</returns>
        public static string get_extension_association(string extension)
        {
            // Returns the ProgID that the lowercased extension points to, or null when the
            // extension is empty, the key is missing or reading fails.
            string ret = null;
            if (string.IsNullOrEmpty(extension))
            {
                return ret;
            }
            string ext = extension.ToLower();
            try
            {
                RegistryKey rk = Registry.ClassesRoot.OpenSubKey(ext);
                if (null == rk)
                {
                    return ret;
                }
                ret = (string)rk.GetValue("");
                rk.Close();
            }
            catch
            {
            }
            return ret;
        }

        /// <summary>
        /// 拡張子の関連付けを削除
        /// </summary>
        /// <param name="extension">拡張子</param>
        /// <returns>成否</returns>
        public static bool del_extension_association(string extension)
        {
            // Restores or removes the extension key, then always runs open_setting_proc with
            // false, even when the key did not exist.
            bool ret = true;
            if (string.IsNullOrEmpty(extension))
            {
                return false;
            }
            string ext = extension.ToLower();

            try
            {
                RegistryKey rk_temp = Registry.ClassesRoot;
                RegistryKey rk = rk_temp.OpenSubKey(ext);
                if (null != rk)
                {
                    string pre_name = (string)rk.GetValue("Backup");
                    rk.Close();
                    // A missing Backup value, or one equal to this product's name (as after two
                    // backed-up registrations), leaves no earlier owner to restore, so the whole
                    // extension key tree is deleted. Otherwise the default value is set back to
                    // the saved ProgID and the Backup value is left in place.
                    if(string.IsNullOrEmpty(pre_name) || Application.ProductName == pre_name)
                    {
                        Registry.ClassesRoot.DeleteSubKeyTree(ext);
                    }
                    else
                    {
                        rk = rk_temp.CreateSubKey(ext);
                        rk.SetValue("", pre_name);
                        rk.Close();
                    }
                }

                ret = open_setting_proc(ext, false);
            }
            catch
            {
                ret = false;
            }
            return ret;
        }
        /// <summary>
        /// 最近使用履歴にある拡張子のプログラム一覧を表示しない設定関数
        /// </summary>
        /// <param name="ext">拡張子</param>
        /// <param name="set_flg">falseの場合は表示する設定</param>
        /// <returns>成否</returns>
        public static bool open_setting_proc(string ext, bool set_flg)
        {
            // Applies current_open_setting to two per-user FileExts paths in order. The second
            // runs only if the first returns true, and the result is true only when both do.
            bool   ret = false;
            if(current_open_setting(@"SOFTWARE\Microsoft\Windows\Roaming\OpenWith\FileExts", ext, set_flg))
            {
                if(current_open_setting(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\FileExts", ext, set_flg))
                {
                    ret = true;
                }
            }
            return ret;
            
        }
        /// <summary>
        /// 最近使用履歴にある拡張子のプログラム一覧を表示しない設定関数
        /// </summary>
        /// <param name="key_str">キー指定</param>
        /// <param name="ext">拡張子</param>
        /// <param name="set_flg">falseの場合は表示する設定</param>
        /// <returns>成否</returns>
        public static bool current_open_setting(string key_str ,string ext, bool set_flg)
        {
            // Returns true unless a registry call throws, including when neither subkey exists.
            bool ret = true;
            try
            {
                string app_name = Application.ProductName;

                RegistryKey rk_temp = Registry.CurrentUser;
                string temp_reg_key = key_str + "\\" + ext + "\\UserChoice";
                RegistryKey rk = rk_temp.OpenSubKey(temp_reg_key);
                if (null != rk)
                {
                    string ret_str = (string)rk.GetValue("ProgId");
                    rk.Close();
                    if (ret_str != null)
                    {
                        // UserChoice is deleted when registering and it names another program, or
                        // when unregistering and it names this program. An entry that already
                        // matches the requested state is left as it is.
                        if ((set_flg && app_name != ret_str)
                            || !set_flg && app_name == ret_str)
                        {
                            Registry.CurrentUser.DeleteSubKey(temp_reg_key);
                        }
                    }
                }

                // OpenWithList is opened writable. Its values named 'a' to 'z' each hold a program
                // name, and MRUList orders those letters.
                RegistryKey rk1 = rk_temp.OpenSubKey(key_str + "\\" + ext + "\\OpenWithList", true);
                if (null != rk1)
                {
                    bool reg_flg = false;
                    char cnt;
                    char set_cnt = ' ';
                    // Stops at the letter that already holds this program. Otherwise set_cnt keeps
                    // the first free letter, and it stays ' ' only when all 26 letters hold other
                    // programs.
                    for (cnt = 'a'; cnt <= 'z'; cnt++)
                    {
                        string ret_str = (string)rk1.GetValue(cnt.ToString());
                        if (ret_str != null)
                        {
                            if (ret_str == app_name)
                            {
                                reg_flg = true;
                                set_cnt = cnt;
                                break;
                            }
                        }
                        else
                        {
                            if (set_cnt == ' ')
                            {
                                set_cnt = cnt;
                            }
                        }
                    }
                    // When registering into a full list, the user is asked whether letter 'a'
                    // should be overwritten. Answering no returns true, although a UserChoice
                    // deletion above may already have happened.
                    if (set_cnt == ' ')
                    {
                        if (set_flg)
                        {
                            string messe = "拡張子「" + ext + "」でリストへの設定可能数を超えています。\n（※このツールではa-zまでの25個）\n\n先頭をこのツールに置き換えますか？";
                            DialogResult dr = MessageBox.Show(messe, "「開く」設定・解除エラー", MessageBoxButtons.YesNo);
                            if (dr == DialogResult.Yes)
                            {
                                set_cnt = 'a';
                            }
                            else
                            {
                                rk1.Close();
                                return true;
                            }
                        }
                    }
                    // MRUList is the order of the letters, most recent first. A missing one counts as
                    // empty.
                    string temp_str = (string)rk1.GetValue("MRUList", string.Empty);
                    if (set_flg)
                    {
                        if (!reg_flg)
                        {
                            rk1.SetValue(set_cnt.ToString(), app_name);
                        }
                        // Moves the chosen letter to the front of MRUList and removes its old
                        // place. Example: "ba" with a new letter 'c' gives "cba", and "ba" with
                        // the program at 'a' gives "ab".
                        temp_str = set_cnt + temp_str.Replace(set_cnt.ToString(), "");
                        rk1.SetValue("MRUList", temp_str);
                    }
                    else
                    {
                        // When unsetting and the tool is first, it moves to second place: "cba"
                        // becomes "bca". Alone in the list, it stays.
                        if(reg_flg && 0 == temp_str.IndexOf(set_cnt) && 1 < temp_str.Length)
                        {
                            temp_str = temp_str.Substring(1).Insert(1, set_cnt.ToString());
                            rk1.SetValue("MRUList", temp_str);
                        }
                    }
                    rk1.Close();
                }
            }
            catch
            {
                ret = false;
            }
            return ret;
        }


        /// <summary>
        /// AppName、zip、folderの関連付け
        /// </summary>
        /// <returns>成否</returns>
        public static bool set_tool_association()
        {
            // Creates the ProgID key named after Application.ProductName. The key gets a
            // description as its default value, an "open" verb whose default is the menu label,
            // the command that runs this executable, and DefaultIcon pointing at icon 0 of this
            // executable. Any exception returns false.
            bool ret = true;
            try
            {
                // The command has the form "\"<exe path>\" \"%1\"", which is the shape that
                // Find_Extension_Association_File cuts back to the quoted path.
                string tmp_str = "\"" + Application.ExecutablePath + "\" \"%1\"";
                string app_name = Application.ProductName;
                string app_fun = "圧縮ファイル(DFS)";
                string exec_str = "open";
                string exec_fun = app_name + "で開く(&O)";
                string icon_file = Application.ExecutablePath;
                Int32 icon_index = 0;

                //ファイルの関連
                RegistryKey rk = Registry.ClassesRoot;
                RegistryKey rk_tool = rk.CreateSubKey(app_name);                        //拡張子の紐づけ
                rk_tool.SetValue("", app_fun);                                     //ファイルの機能
                rk_tool.Close();

                RegistryKey rk2 = rk.CreateSubKey(app_name + "\\shell\\" + exec_str);  //ファイルの実行方法
                rk2.SetValue("", exec_fun);
                rk2.Close();

                RegistryKey rk3 = rk.CreateSubKey(app_name + "\\shell\\" + exec_str + "\\command");   //ファイルに対する動作
                rk3.SetValue("", tmp_str);
                rk3.Close();

                RegistryKey rk4 = rk.CreateSubKey(app_name + "\\DefaultIcon");          //ファイルのアイコン
                rk4.SetValue("", icon_file + "," + icon_index.ToString());
                rk4.Close();
            }
            catch
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// ファイルの関連付けを取得
        /// </summary>
        /// <returns></returns>
        public static string get_tool_association()
        {
            // Returns the open command written by set_tool_association, or null when the key is
            // missing or reading fails.
            string ret = null;
            try
            {
                string app_name = Application.ProductName;
                string exec_str = "open";
                RegistryKey rk3 = Registry.ClassesRoot.OpenSubKey(app_name + "\\shell\\" + exec_str + "\\command");   //ファイルに対する動作
                if (null == rk3)
                {
                    return ret;
                }
                ret = (string)rk3.GetValue("");
                rk3.Close();
            }
            catch
            {
            }
            return ret;
        }

        /// <summary>
        /// ファイルの関連付けを削除
        /// </summary>
        /// <returns>成否</returns>
        public static bool del_tool_association()
        {
            bool ret = true;
            try
            {
                string app_name = Application.ProductName;
                // Deletes the ProgID key and everything under it. If the key does not exist,
                // DeleteSubKeyTree throws and the method returns false.
                Registry.ClassesRoot.DeleteSubKeyTree(app_name);      //ファイルに対する削除
            }
            catch
            {
                ret = false;
            }
            return ret;
        }
    }
}
