/*
 * Finds, loads and releases native DLLs through kernel32 P/Invoke, and turns exported functions
 * into .NET delegates. Before searching and loading, the current directory is removed from the DLL
 * search order and safe search mode is fixed for the process. load uses a given full path when
 * that file exists and otherwise searches by name, optionally reporting in a message box what it
 * did. The returned module handle is what free, exists and get_func_delegate work with.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Text;



namespace SelbeZa
{
    /// <summary>
    /// DLL関連の処理
    /// </summary>
    class common_dll
    {
        // SearchPath のオプション
        // https://msdn.microsoft.com/ja-jp/library/windows/desktop/aa365527(v=vs.85).aspx
        // Enable the low - memory application search mode by calling the 
        // SetSearchPathMode(BASE_SEARCH_PATH_ENABLE_SAFE_SEARCHMODE) function.
        private const uint BASE_SEARCH_PATH_ENABLE_SAFE_SEARCHMODE = 0x00000001;
        private const uint BASE_SEARCH_PATH_DISABLE_SAFE_SEARCHMODE = 0x00010000;
        /// <summary>
        /// Combined with the enable flag, this makes safe search mode permanent for the process, so
        /// later calls cannot switch it off.
        /// </summary>
        private const uint BASE_SEARCH_PATH_PERMANENT = 0x00008000;

        // DLLパス取得用外部DLL宣言
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern uint SearchPath(
            [In] string lpPath, [In] string lpFileName, [In] string lpExtension,
            uint nBufferLength, StringBuilder lpBuffer, IntPtr lpFilePart);

        // DLL検索フォルダ設定の外部DLL宣言
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool SetDllDirectory(
            string lpPathName);

        // 検索モード設定の外部DLL宣言
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool SetSearchPathMode(
            uint Flags);

        // ライブラリ読込の外部DLL宣言
        [DllImport("kernel32", SetLastError = false, CharSet = CharSet.Unicode)]
        private static extern IntPtr LoadLibrary(string lpLibFileName);

        // ライブラリ解放の外部DLL宣言
        [DllImport("kernel32")]
        private static extern bool FreeLibrary(IntPtr hLibModule);

        // ライブラリ内部参照の外部DLL宣言
        [DllImport("kernel32")]
        private static extern IntPtr GetProcAddress(IntPtr hModule, string lpProcName);

        /// <summary>
        /// DLLファイルのパスを取得します。
        /// DLLファイルがフォルダにない場合、windowsシステムから検索し見つからない場合はnullを返します。
        /// </summary>
        /// <param name="dll_name">DLLファイル名。拡張子(*.dll)を含む。</param>
        /// <returns>読み込んだDLLパス</returns>
        public static string get_dll_path(string path, string dll_name, string extension)
        {
            // Uses the two-call SearchPath pattern: the first call with a zero-length buffer
            // returns the needed size, and the second fills the buffer and returns the path length
            // without the terminating null.
            try
            {
                // デフォルトフォルダの読込を無効化するのに必要みたいな場合もある
                SetDllDirectory("");
                // SetDllDirectory with an empty string drops the current directory from the DLL
                // search order, and safe search mode makes SearchPath look at the current
                // directory after the system folders.
                SetSearchPathMode(BASE_SEARCH_PATH_ENABLE_SAFE_SEARCHMODE | BASE_SEARCH_PATH_PERMANENT);

                // 前処理：DLLファイル名の取得
                StringBuilder sbDLLname = new StringBuilder((int)SearchPath(path, dll_name, extension, 0, null, IntPtr.Zero));

                // DLLパスの取得
                uint wResult = SearchPath(path, dll_name, extension, (uint)sbDLLname.Capacity, sbDLLname, IntPtr.Zero);

                // 存在しない場合などでnullを返します。
                if (wResult == 0 && Marshal.GetLastWin32Error() != 0)
                {
                    // A zero result with an error code set means the file was not found; the size
                    // from the first call then gives a zero-capacity buffer.
                    return null;
                }
                else
                {
                    // 存在した場合、統合されたパスを返します。
                    return sbDLLname.ToString(0, (int)wResult);
                }
            }
            catch
            {
                // Any exception from the native calls is turned into the same null as not found.
                return null;
            }
        }

        /// <summary>
        /// DLLを読み込みます。
        /// 指定されたパスにDLLファイルがない場合、windowsシステムから検索し見つからない場合はIntPtr.Zeroを返します。
        /// </summary>
        /// <param name="dll_name">DLLファイル名。拡張子(*.dll)を含む。</param>
        /// <returns>読み込んだDLLのハンドル</returns>
        public static IntPtr load(string dll_name, string full_path, bool disp_flg)
        {
            // full_path is loaded directly when that file exists. When it is given but absent,
            // not_exists_flg is set and the DLL is searched for by dll_name, and with disp_flg a
            // message shows which file replaced it.
            string res_path = string.Empty;

            // 指定されたファイルが存在するか
            bool not_exists_flg = false;
            // A null or empty full_path goes straight to the search without setting
            // not_exists_flg, so no replacement message is shown.
            if (!string.IsNullOrEmpty(full_path))
            {
                if (File.Exists(full_path))
                {
                    res_path = full_path;
                }
                else
                {
                    not_exists_flg = true;
                }
            }

            if(res_path == string.Empty)
            {
                // A null search path uses the system search order, and a null extension means
                // dll_name must already include its extension, as in "x.dll".
                res_path = get_dll_path(null, dll_name, null);

                // 存在しない場合などでnullを返します。
                if (res_path == null)
                {
                    string msg = String.Empty;

                    if (disp_flg)
                    {
                        msg = "DLL「" + dll_name + "」を読み込み時、";
                        if (not_exists_flg)
                            msg = msg + "指定された「" + full_path + "」に存在しなかったため、";
                        msg = msg + "検索しましたが、見つかりませんでした。";

                        MessageBox.Show(msg, "DLL読み込みエラー", MessageBoxButtons.OK);
                    }
                    // A DLL that cannot be found yields IntPtr.Zero, with or without the error
                    // message depending on disp_flg.
                    return IntPtr.Zero;
                }
            }

            if (disp_flg)
            {
                if (not_exists_flg)
                    MessageBox.Show("DLL「" + dll_name + "」を読み込み時、指定された「" + full_path + "」に存在しなかったため、「" + res_path + "」を読み込みます。", "DLL読み込み情報", MessageBoxButtons.OK);
            }

            // The search settings are applied again before loading, because this path is reached
            // without get_dll_path when full_path exists.
            SetDllDirectory("");
            SetSearchPathMode(BASE_SEARCH_PATH_ENABLE_SAFE_SEARCHMODE | BASE_SEARCH_PATH_PERMANENT);
            // LoadLibrary returns IntPtr.Zero on failure; a non-zero handle should later be passed
            // to free.
            return LoadLibrary(res_path);
        }

        /// <summary>
        /// ライブラリ解放
        /// </summary>
        /// <param name="hmod"></param>
        /// <returns></returns>
        public static bool free(IntPtr hmod)
        {
            // Releases one load of the module; the handle should come from load.
            return FreeLibrary(hmod);
        }

        /// <summary>
        /// Returns true only if the DLL can be loaded, and frees it at once; with disp_flg, the
        /// messages from load can appear during this check.
        /// </summary>
        public static bool exists(string dll_file_name, string full_path, bool disp_flg)
        {
            bool res_f = false;

            try
            {
                // DLLファイルへのポインタ作成
                IntPtr hmod = load(dll_file_name, full_path, disp_flg);

                // 成功したか
                if (hmod != IntPtr.Zero)
                {
                    // 成功
                    res_f = true;
                    // The handle is released here, so a successful check leaves the DLL's load
                    // count as it was.
                    free(hmod);
                }
            }
            catch (Exception ex)
            {
                // 無効
                System.Diagnostics.Debug.WriteLine(ex.Message);
            }
            // Exceptions from load are written to debug output and give false.
            return res_f;
        }

        // DLLの関数からデリゲートを生成する
        public static Delegate get_func_delegate(IntPtr hmod, string dll_func_name, string common_func_name, Type type)
        {
            // The export name is the two strings joined, e.g. "Foo" and "Init" look up "FooInit",
            // and a missing export throws DllNotFoundException.
            IntPtr proc_addr = GetProcAddress(hmod, dll_func_name + common_func_name);
            if (proc_addr == IntPtr.Zero)
                throw new DllNotFoundException("「" + dll_func_name + common_func_name + "」の" + "アドレス取得に失敗");
            // type must be a non-generic delegate type whose signature matches the native
            // function.
            return Marshal.GetDelegateForFunctionPointer(proc_addr, type);
        }
    }



}
