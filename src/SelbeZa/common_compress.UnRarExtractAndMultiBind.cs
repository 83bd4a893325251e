/*
 * Lists and extracts archive contents through native archiver DLLs by extending two nested classes
 * of common_compress. The UnRAR part declares the marshalled structs and delegate signatures for
 * the UnRAR DLL. Its un_compress method fills the listing with read() if none exists and sizes the
 * progress display. It then opens the archive for extraction, sets any password and the callback,
 * and walks the archive one header at a time. For each entry it extracts, skips or backs up and
 * records the result in Success_Data. The Multi_Bind part loads a DLL through common_dll,
 * registers it in exec_data while loaded, binds its exports as delegates, and builds the listing
 * in read() with OpenArchive, FindFirst, FindNext and CloseArchive.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using static SelbeZa.common_file;
using static SelbeZa.common_path;

namespace SelbeZa
{
    partial class common_compress
    {

        #region 展開先指定
        private partial class UnRAR : IDisposable
        {

            /// <summary>
            /// Static and writable, so every UnRAR instance shares this name and any caller can
            /// replace it.
            /// </summary>
            public static string exec_file_name = "Rar.exe";
            /// <summary>
            /// Static, so the value is shared across instances; un_compress only reads it, to name
            /// the file in the ERAR_EOPEN failure message.
            /// </summary>
            private static string old_path = string.Empty;
            /// <summary>
            /// Sequential layout makes the marshaller lay the fields out in declared order, so the
            /// field order must match the native header struct exactly. No CharSet is given, so the
            /// inline strings here are ANSI, 260 bytes each.
            /// </summary>
            [StructLayout(LayoutKind.Sequential)]
            private struct RARHeaderData
            {
                // ArcName と FileName は変数名注意
                // INTにすると暗黙にキャストして変換してしまう 
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
                public string ArcName;
                /// <summary>
                /// Like ArcName, a fixed 260-character inline buffer that the DLL fills rather than
                /// a pointer.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
                public string FileName;

                /// <summary>
                /// The uint fields are 4 bytes each and must keep this order, because the native
                /// side writes them by offset after the two inline name buffers.
                /// </summary>
                public uint Flags;
                public uint PackSize;
                public uint UnpSize;
                public uint HostOS;
                public uint FileCRC;
                public uint FileTime;
                public uint UnpVer;
                public uint Method;
                public uint FileAttr;

                /// <summary>
                /// Marshalled as a pointer to an ANSI buffer rather than inline, so CmtBufSize must
                /// state the capacity of the string that Initialize allocates.
                /// </summary>
                [MarshalAs(UnmanagedType.LPStr)]
                public string CmtBuf;
                /// <summary>
                /// CmtBufSize is the capacity handed to the DLL; CmtSize and CmtState are filled in
                /// by the DLL after the call.
                /// </summary>
                public uint CmtBufSize;
                public uint CmtSize;
                public uint CmtState;

                /// <summary>
                /// Must run before the struct is passed to the DLL so that the comment buffer and
                /// its declared size agree.
                /// </summary>
                public void Initialize()
                {
                    // 65536 null characters give the DLL a buffer of that many characters, and
                    // CmtBufSize is set to the same number.
                    CmtBuf = new String('\0', 65536);
                    CmtBufSize = 65536;
                }
            }

            // UnRAR.dll読み込みには内部でこの構造体を有するUnRAR.dllファイルを呼ばないと読めない
            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
            private struct RARHeaderDataEx
            {
                /// ファイル情報を取得したアーカイブ
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
                public string ArcName;
                /// <summary>
                /// The struct uses CharSet.Unicode, so every ByValTStr here is UTF-16. ArcName's
                /// 512 characters therefore take 1024 bytes inline, and this 1024-character wide
                /// name takes 2048 bytes.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
                public string ArcNameW;
                /// ファイル名
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
                public string FileName;
                /// <summary>
                /// FileNameW is the name un_compress uses for every entry; it is 1024 UTF-16
                /// characters, or 2048 bytes, inline.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
                public string FileNameW;
                /// フラグ
                public uint Flags;
                /// 圧縮ファイルのサイズ
                public uint PackSize;
                /// <summary>
                /// Upper 32 bits of the packed size; un_compress joins it with PackSize into one
                /// long.
                /// </summary>
                public uint PackSizeHigh;
                /// 展開されたファイルのサイズ
                public uint UnpSize;
                /// <summary>
                /// Upper 32 bits of the unpacked size. For example, UnpSize 16 with UnpSizeHigh 1
                /// gives 4294967312 bytes in un_compress.
                /// </summary>
                public uint UnpSizeHigh;
                /// ホストOS
                public uint HostOS;
                /// ファイルの CRC
                public uint FileCRC;
                /// MS-DOS 形式のファイル時刻
                public uint FileTime;
                /// <summary>
                /// UnpVer and Method are read back from the DLL but not used in this file.
                /// </summary>
                public uint UnpVer;
                /// 圧縮方法
                public uint Method;
                /// MS-DOS 形式のファイル属性
                public FileAttributes FileAttr;
                /// コメント (ANSI)
                [MarshalAs(UnmanagedType.LPStr)]
                public string CmtBuf;
                /// <summary>
                /// Same comment-buffer trio as in RARHeaderData: capacity in, size and state out.
                /// </summary>
                public uint CmtBufSize;
                public uint CmtSize;
                public uint CmtState;
                /// <summary>
                /// DictSize and HashType are filled by the DLL; HashType tells how to read the
                /// 32-character Hash field that follows.
                /// </summary>
                public uint DictSize;
                public uint HashType;
                /// ハッシュ値
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
                public string Hash;
                /// <summary>
                /// RedirName is a pointer to a wide string, not an inline buffer, and RedirNameSize
                /// gives its capacity in characters.
                /// </summary>
                public uint RedirType;
                [MarshalAs(UnmanagedType.LPWStr)]
                public string RedirName;
                public uint RedirNameSize;
                public uint DirTarget;
                /// <summary>
                /// Modification, creation and access times each arrive split into low and high
                /// 32-bit halves.
                /// </summary>
                public uint MtimeLow;
                public uint MtimeHigh;
                public uint CtimeLow;
                public uint CtimeHigh;
                public uint AtimeLow;
                public uint AtimeHigh;
                /// 予約領域
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 988)]
                public uint[] Reserved;

                /// <summary>
                /// Same comment-buffer setup as RARHeaderData.Initialize, with 65536 characters.
                /// </summary>
                public void Initialize()
                {
                    CmtBuf = new String('\0', 65536);
                    CmtBufSize = 65536;
                }

                /// <summary>
                /// Turns the packed MS-DOS FileTime into a DateTime; un_compress uses it to
                /// describe the entry to the overwrite check.
                /// </summary>
                public DateTime getFileTime()
                {
                    return MsDosTimeToDateTime(FileTime);
                }
            }

            /// <summary>
            /// Basic open parameters: an inline 260-character ANSI name, OpenMode as input and
            /// OpenResult as output.
            /// </summary>
            [StructLayout(LayoutKind.Sequential)]
            private struct RAROpenArchiveData
            {
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
                public string ArcName;
                public uint OpenMode;
                public uint OpenResult;

                [MarshalAs(UnmanagedType.LPStr)]
                public string CmtBuf;
                public uint CmtBufSize;
                public uint CmtSize;
                public uint CmtState;

                public void Initialize()
                {
                    CmtBuf = new String('\0', 65536);
                    CmtBufSize = 65536;
                }
            }

            /// <summary>
            /// Unlike RAROpenArchiveData, both archive names are passed as pointers, an ANSI one
            /// and a wide one, rather than inline buffers.
            /// </summary>
            [StructLayout(LayoutKind.Sequential)]
            private struct RAROpenArchiveDataEx
            {
                [MarshalAs(UnmanagedType.LPStr)]
                public string ArcName;
                [MarshalAs(UnmanagedType.LPWStr)]
                public string ArcNameW;

                public uint OpenMode;
                public uint OpenResult;

                [MarshalAs(UnmanagedType.LPStr)]
                public string CmtBuf;
                public uint CmtBufSize;
                public uint CmtSize;
                public uint CmtState;

                /// <summary>
                /// Flags is an output field; the 32 reserved uints keep the struct at the size the
                /// DLL expects.
                /// </summary>
                public uint Flags;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
                public uint[] Reserved;

                /// <summary>
                /// buf_size sets both the comment buffer length and CmtBufSize, so they can never
                /// disagree. For example, Initialize(1024) allocates 1024 null characters and sets
                /// CmtBufSize to 1024.
                /// </summary>
                public void Initialize(uint buf_size)
                {
                    // A size of zero passes a null CmtBuf, so the DLL gets no comment buffer, and
                    // CmtBufSize stays at 0.
                    if (buf_size > 0)
                    {
                        CmtBuf = new String('\0', (int)buf_size);
                    }
                    else
                    {
                        CmtBuf = null;
                    }
                    CmtBufSize = buf_size;
                    // Allocates exactly the 32 elements that SizeConst declares for the by-value
                    // array.
                    Reserved = new uint[32];
                }
            }

            // RAR書庫のクローズ
            private delegate int RARCloseArchive(IntPtr hArcData);

            /// <summary>
            /// Bound like the other delegate types: a native function pointer is wrapped with this
            /// signature at run time.
            /// </summary>
            private delegate int RARGetDllVersion();
            /// <summary>
            /// Values passed as msg to an UNRARCallback. The numbers are fixed because the DLL
            /// sends them as raw integers.
            /// </summary>
            private enum CallbackMessages : uint
            {
                VolumeChange = 0,
                ProcessData = 1,
                NeedPassword = 2,
                VolumeChangeW = 3,
                NeedPasswordW = 4,
            }

            // RAR書庫をオープン
            private delegate IntPtr RAROpenArchive(ref RAROpenArchiveData archiveData);

            /// <summary>
            /// Ex form of the open call, taking the struct with pointer names and the Flags output.
            /// </summary>
            private delegate IntPtr RAROpenArchiveEx(ref RAROpenArchiveDataEx archiveData);

            // ファイルを処理する
            private delegate int RARProcessFile(IntPtr hArcData, int operation, [MarshalAs(UnmanagedType.LPStr)] string destPath, [MarshalAs(UnmanagedType.LPStr)] string destName);

            // ファイルを処理する
            private delegate int RARProcessFileW(IntPtr hwnd, int Operation, [MarshalAs(UnmanagedType.LPWStr)] string destPath, [MarshalAs(UnmanagedType.LPWStr)] string destName);

            // 次のアーカイブ項目のヘッダを読み込む
            private delegate int RARReadHeader(IntPtr hArcData, ref RARHeaderData headerData);

            /// <summary>
            /// Fills the Unicode header struct; un_compress reads every entry through this form,
            /// using FileNameW and the High size fields.
            /// </summary>
            private delegate int RARReadHeaderEx(IntPtr hArcData, ref RARHeaderDataEx headerData);

            // コールバック
            private delegate void RARSetCallback(IntPtr hArcData, UNRARCallback callback, int userData);

            // パスワード
            private delegate void RARSetPassword(IntPtr hArcData, [MarshalAs(UnmanagedType.LPStr)] string password);

            // コールバック関数
            private delegate int UNRARCallback(uint msg, int UserData, IntPtr p1, int p2);

            // 展開先を指定して、展開する対処を指定
            /// <summary>
            /// UnRARの処理内容を表します。
            /// </summary>
            private enum OpenMode : uint
            {
                /// <summary>ヘッダの一覧取得のみの処理です。</summary>
                RAR_OM_LIST = 0,
                /// <summary>実際に展開します。</summary>
                RAR_OM_EXTRACT = 1,
                /// <summary>ボリューム結合時にヘッダの一覧取得のみの処理です。</summary>
                RAR_OM_LIST_INCSPLIT = 2,
            }

            // コールバックの処理内容を表すEnum
            private enum VolumeMessage : uint
            {
                /// <summary>
                /// Ask and Notify are the two values that can accompany a volume-change message.
                /// </summary>
                Ask = 0,
                Notify = 1
            }

            /// <summary>
            /// Extracts the entries chosen by target_name_list under arc_base into dest_dir. Errors
            /// are appended to err_msg and the result becomes false. An entry that points outside
            /// dest_dir makes the result false but does not stop the remaining entries. A cancel or
            /// overwrite Cancel returns false at once.
            /// </summary>
            public bool un_compress(List<string> target_name_list, string arc_base, string dest_dir, Success_Data s_data)
            {
            
                // res records any failure across the whole loop, while result holds the latest DLL
                // return code.
                bool res = true;
                int result = -1;
                try
                {
                    // The listing is needed first so that the total size of the selected entries
                    // can be computed before extraction starts.
                    if (file_data == null)
                    {
                        if (!read())
                        {
                            return false;
                        }
                    }

                    // Kept on the instance as well as in the parameter, so other members of the
                    // class can see the destination.
                    this.dest_dir = dest_dir;
                    // Sums only the selected entries. The progress display is then started with
                    // that total plus one, using the unit that unit_anal chose for it.
                    long total_size = uncomp_target_total_size(file_data, target_name_list, arc_base);
                    progress_unit = unit_anal(total_size);
                    state_disp_progress(total_size + 1, 1, -1, progress_unit);

                    if (!Open(OpenMode.RAR_OM_EXTRACT))
                    {
                        return false;
                    }

                    // RARSetPassword takes an LPStr, so the password reaches the DLL as ANSI, as
                    // the existing note warns.
                    if (uncomp_password_flg)
                    {
                        // unicode不可
                        setPassword(this.hand, passward_str);
                    }
                    // The delegate is kept in a field rather than a local so that it stays
                    // referenced while native code can still call it. A collected delegate would
                    // leave the DLL holding a dangling function pointer.
                    unrar_callback = new UNRARCallback(RARCallback);
                    setCallback(this.hand, unrar_callback, hash_code);
                    // Each pass reads one header and must then either process or skip that entry
                    // with processFileW before the next header can be read.
                    while (true)
                    {
                        if (cancel_check())
                        {
                            return false;
                        }
                        // Fills the shared HeaderDataEx field, which the rest of this pass reads.
                        result = readHeaderEx(this.hand, ref HeaderDataEx);

                        // ERAR_END_ARCHIVE is the normal end of the walk, so it leaves res
                        // unchanged.
                        if (result == ERAR_END_ARCHIVE)
                        {
                            break;
                        }
                        // Any other nonzero code ends the walk with res false.
                        if (result != 0)
                        {
                            // 失敗時の処理 リザルトをメッセージで返してください
                            err_msg += "DLL「UnRAR.DLL」でヘッダ取得に失敗（" + result.ToString() + "）\n";
                            res = false;
                            break;
                        }
                        bool skip = false;
                        // Separators are normalised first, so the containment check and the target
                        // match both see the platform's separator.
                        file_name = dir_sep_char_change(HeaderDataEx.FileNameW);
                        dest_path = common_dir_add(dest_dir, file_name);
                        // Rejects names that resolve outside the destination. For example, with
                        // dest_dir C:\out, the name ..\x.txt resolves to C:\x.txt, which does not
                        // start with C:\out\, so the entry is reported and skipped.
                        if (!is_inside_dir(dest_dir, dest_path))
                        {
                            err_msg += "「" + file_name + "」は展開先「" + dest_dir + "」の外を指すため展開しません。\n";
                            res = false;
                            skip = true;
                        }
                        else if ((HeaderDataEx.FileAttr & FileAttributes.Directory) == FileAttributes.Directory)
                        {
                            // A directory entry whose folder already exists needs no work and is
                            // skipped.
                            if (Directory.Exists(dest_path))
                            {
                                skip = true;
                            }
                        }
                        if (!skip)
                        {
                            // Drops entries that the caller did not select; target_judge matches
                            // file_name against the list relative to arc_base.
                            if (!target_judge(target_name_list, arc_base, file_name))
                            {
                                skip = true;
                            }
                        }
                        if (!skip)
                        {
                            string rel_path = dir_sep_char_change(HeaderDataEx.FileNameW);
                            DateTime file_date = HeaderDataEx.getFileTime();
                            // Rebuilds the 64-bit sizes from their low and high halves. For
                            // example, a low of 16 and a high of 1 give 4294967312.
                            long file_size = (long)HeaderDataEx.UnpSize + ((long)HeaderDataEx.UnpSizeHigh << 32);
                            long comp_size = (long)HeaderDataEx.PackSize + ((long)HeaderDataEx.PackSizeHigh << 32);

                            // The ratio is passed as -1 because the header carries none. Cancel,
                            // Skip or any other result decides what happens to this entry.
                            OverWriteKind res_kind = overwrite_check_and_backup(dest_path, new File_Data(rel_path, file_date, file_size, comp_size, -1, File_Data.KIND.FILE), s_data);
                            if (res_kind == OverWriteKind.Cancel)
                            {
                                // Marks the whole run as cancelled, not only this entry, and
                                // returns false.
                                canceled_flg = true;
                                return false;
                            }
                            else if (res_kind == OverWriteKind.Skip)
                            {
                                // A skipped file's size is still reported, so the progress total
                                // is reached even when entries are skipped.
                                state_disp_progress(-1, -1, file_size, progress_unit);
                                // The skip still has to go through the DLL so that the archive
                                // position moves past this entry's data.
                                result = processFileW(this.hand, RAR_SKIP, null, null);
                                if (result != 0)
                                {
                                    // 失敗時の処理 リザルトをメッセージで返してください
                                    err_msg += "DLL「UnRAR.DLL」でスキップに失敗（" + result.ToString() + "）\n";
                                    res = false;
                                    break;
                                }
                                continue;
                            }
                            // The parent folders are created before extraction; failing to create
                            // them stops the walk.
                            if (!parent_dir_make(dest_path, s_data))
                            {
                                err_msg += "展開先「" + get_parent_path(dest_path) + "」が生成できませんでした。\n";
                                res = false;
                                break;
                            }

                            state_disp_label(Comp_Kind.uncomp, arc_path, dll_data.dll_file_name, file_name, dest_dir);

                            // Takes the time and length before extraction so that the code after
                            // it can tell whether an existing file was really rewritten.
                            FileInfo before_info = new FileInfo(dest_path);
                            bool exist_flg = before_info.Exists;
                            DateTime before_time = DateTime.MinValue;
                            long before_size = 0;
                            if (exist_flg)
                            {
                                before_time = before_info.LastWriteTime;
                                before_size = before_info.Length;
                            }
                            before_info = null;
                            // With destName null, destPath is given as dest_dir, and the entry is
                            // written under dest_dir by its name from the archive.
                            result = processFileW(this.hand, rar_operation, dest_dir, null);

                            if (result != 0)
                            {
                                // 失敗時の処理 リザルトをメッセージで返してください
                                err_msg += "DLL「UnRAR.DLL」で「" + dest_path + "」の展開に失敗（" + result.ToString() + "）\n";
                                res = false;
                                // UnComplete decides whether an extraction error is fatal. If it
                                // returns true, the walk goes on to the next entry with res
                                // already false.
                                if (!UnComplete(result))
                                {
                                    break;
                                }
                            }

                            // 完了
                            Complete();

                            // Records a new file, or an existing file whose time or length
                            // changed, or a directory; an existing file left unchanged is not
                            // recorded.
                            if (s_data != null)
                            {
                                if (File.Exists(dest_path))
                                {
                                    if (exist_flg)
                                    {
                                        FileInfo after_info = new FileInfo(dest_path);
                                        // A change in either the last write time or the length
                                        // counts as rewritten.
                                        if (before_time != after_info.LastWriteTime || before_size != after_info.Length)
                                        {
                                            s_data.Add(Ctrl_Kind.uncomp, arc_path, dest_path, false, false);
                                        }
                                        after_info = null;
                                    }
                                    else
                                    {
                                        s_data.Add(Ctrl_Kind.uncomp, arc_path, dest_path, false, false);
                                    }
                                }
                                else if (Directory.Exists(dest_path))
                                {
                                    // The fourth argument true marks the recorded path as a
                                    // directory.
                                    s_data.Add(Ctrl_Kind.uncomp, arc_path, dest_path, true, false);
                                }
                            }
                        }
                        else
                        {
                            // Entries that were rejected, filtered out or already present as
                            // folders are skipped inside the DLL so that the next header can be
                            // read.
                            result = processFileW(this.hand, RAR_SKIP, null, null);
                            if (result != 0)
                            {
                                // ERAR_EOPEN gets its own message naming old_path; other codes are
                                // reported by number.
                                if (result == ERAR_EOPEN)
                                {
                                    err_msg += "DLL「UnRAR.DLL」で「" + old_path + "」のオープンに失敗しました。\n";
                                }
                                else
                                {
                                    err_msg += "DLL「UnRAR.DLL」でスキップに失敗（" + result.ToString() + "）\n";
                                }
                                res = false;
                                break;
                            }
                        }
                    }
                    // Close is called here once the walk leaves the loop, whether it ended
                    // normally or through a break.
                    Close();
                }
                catch (Exception e)
                {
                    // Any exception ends the run with its message appended and res false.
                    err_msg += e.Message + "\n";
                    res = false;
                }
                return res;
            }

            // 展開先パスが展開先フォルダの中にあるかを判定する
            private static bool is_inside_dir(string base_dir, string path)
            {
                // Compares full paths after forcing exactly one trailing separator on each, so a
                // sibling folder with the same prefix does not pass as inside.
                try
                {
                    string sep = Path.DirectorySeparatorChar.ToString();
                    // An empty base means the current directory. For example, C:\out becomes
                    // C:\out\, so C:\outside\a.txt\ fails the prefix test.
                    string base_full = Path.GetFullPath(string.IsNullOrEmpty(base_dir) ? "." : base_dir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + sep;
                    string full = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + sep;
                    // The comparison ignores case, so C:\OUT\a and c:\out\a both count as inside
                    // c:\out.
                    return full.StartsWith(base_full, StringComparison.OrdinalIgnoreCase);
                }
                catch (Exception)
                {
                    // A path that GetFullPath cannot resolve is treated as outside, so un_compress
                    // skips that entry.
                    return false;
                }
            }
        }
        #endregion

        #region DLLパス読込
        // 外部Dll関数の橋渡しとなるデリゲート
        // extern宣言でも可能だが、多々使用されるため、各クラスに定義する
        private partial class Multi_Bind : IDisposable
        {
            /// <summary>
            /// Delegates bound in the constructor. Those wrapped in their own try block stay null
            /// when the DLL lacks the export, and the code that uses them checks for null first.
            /// </summary>
            private GetVersion getVersion;

            private GetRunning getRunning;
            private CheckArchive checkArchive;
            private OpenArchive openArchive;

            private CloseArchive closeArchive;

            /// <summary>
            /// findFirst, findNext, openArchive, getFileName and closeArchive are bound without a
            /// local catch. A failure for any of them goes to the outer catch and unloads the DLL.
            /// </summary>
            private FindFirst findFirst;

            private FindNext findNext;

            private GetFileName getFileName;

            private GetAttribute getAttribute;

            /// <summary>
            /// getOriginalSize and getCompressedSize are bound only when the matching Ex export is
            /// missing, so at most one of each pair is set.
            /// </summary>
            private GetOriginalSizeEx getOriginalSizeEx;

            private GetCompressedSizeEx getCompressedSizeEx;

            private GetOriginalSize getOriginalSize;

            private GetCompressedSize getCompressedSize;

            private GetDate getDate;

            private GetTime getTime;

            private GetRatio getRatio;

            /// <summary>
            /// Bound with an empty function name, unlike the other delegates.
            /// </summary>
            private Main main;

            /// <summary>
            /// Nonzero means the DLL is loaded and registered in exec_data. Dispose and the
            /// finalizer both use it to decide whether there is anything to release.
            /// </summary>
            public IntPtr hmod = IntPtr.Zero;
            private string arc_path;

            private Compress_Data.Dll_Data dll_data;
            private Comp_Kind kind = Comp_Kind.non;
            /// <summary>
            /// The listing filled by read(). read() checks it for null itself, and un_compress
            /// calls read() while it is null.
            /// </summary>
            public List<File_Data> file_data;
            private bool disp_flg;
            public bool add_err_flg;

            /// <summary>
            /// If exec_data already reports this DLL as running, the constructor returns with hmod
            /// zero and nothing registered. Otherwise it registers, loads and binds. Callers can
            /// detect every failure path by hmod being IntPtr.Zero.
            /// </summary>
            public Multi_Bind(Compress_Data.Dll_Data dll_data, Comp_Kind kind, string arc_path, bool disp_flg)
            {

                // The check passes Comp_Kind.non and null, so the DLL name is checked on its own,
                // not the kind or archive path.
                if (exec_data.running_check(dll_data.dll_file_name, Comp_Kind.non, null))
                {
                    return;
                }
                // Registration happens before the load, so each later failure path removes it
                // again.
                exec_data.add(dll_data.dll_file_name, kind, arc_path);
                this.arc_path = arc_path;
                this.dll_data = dll_data;
                this.disp_flg = disp_flg;
                this.kind = kind;

                // A zero handle means the load failed; the registration is then removed and the
                // error recorded.
                hmod = common_dll.load(dll_data.dll_file_name, dll_data.dll_path, disp_flg);
                
                if (hmod == IntPtr.Zero)
                {
                    exec_data.delete(dll_data.dll_file_name, kind, arc_path);
                    err_msg += "DLL「" + dll_data.dll_file_name + "」のロードに失敗\n";
                    return;
                }

                // 統合アーカイバに基づいていない場合などは各変数に入れない
                try
                {
                    // Version delegateインスタンスの作成
                    try
                    {
                        // Each optional export has its own try block, so a missing one only
                        // appends a message and binding continues with the next.
                        getVersion = (GetVersion)common_dll.get_func_delegate(hmod, dll_data.function_name, "GetVersion", typeof(Multi_Bind.GetVersion));
                    }
                    catch (Exception e)
                    {
                        err_msg += e.Message + "\n";
                    }
                    try
                    {
                        // CheckArchive delegateインスタンスの作成
                        checkArchive = (CheckArchive)common_dll.get_func_delegate(hmod, dll_data.function_name, "CheckArchive", typeof(CheckArchive));
                    }
                    catch (Exception e)
                    {
                        err_msg += e.Message + "\n";
                    }
                    try
                    {
                        // GetRunning delegateインスタンスの作成
                        getRunning = (GetRunning)common_dll.get_func_delegate(hmod, dll_data.function_name, "GetRunning", typeof(GetRunning));
                    }
                    catch (Exception e)
                    {
                        err_msg += e.Message + "\n";
                    }
                    // OpenArchive delegateインスタンスの作成
                    openArchive = (OpenArchive)common_dll.get_func_delegate(hmod, dll_data.function_name, "OpenArchive", typeof(OpenArchive));

                    // FindFirst delegateインスタンスの作成
                    findFirst = (FindFirst)common_dll.get_func_delegate(hmod, dll_data.function_name, "FindFirst", typeof(FindFirst));

                    //FileName delegateインスタンスの作成
                    getFileName = (GetFileName)common_dll.get_func_delegate(hmod, dll_data.function_name, "GetFileName", typeof(GetFileName));
                    try
                    {
                        // GetAttribute delegateインスタンスの作成
                        getAttribute = (GetAttribute)common_dll.get_func_delegate(hmod, dll_data.function_name, "GetAttribute", typeof(GetAttribute));
                    }
                    catch (Exception e)
                    {
                        err_msg += e.Message + "\n";
                    }
                    try
                    {
                        // A missing Ex export is only an informational message, and the narrower
                        // GetOriginalSize is tried in its place; only if both are missing is an
                        // error added.
                        getOriginalSizeEx = (GetOriginalSizeEx)common_dll.get_func_delegate(hmod, dll_data.function_name, "GetOriginalSizeEx", typeof(GetOriginalSizeEx));
                    }
                    catch (Exception e)
                    {
                        info_msg_add(e.Message + "\n");
                        // GetOriginalSize delegateインスタンスの作成
                        try
                        {
                            getOriginalSize = (GetOriginalSize)common_dll.get_func_delegate(hmod, dll_data.function_name, "GetOriginalSize", typeof(GetOriginalSize));
                        }
                        catch (Exception e2)
                        {
                            err_msg += e2.Message + "\n";
                        }
                    }
                    try
                    {
                        // Same fallback as for the original size: a missing Ex export is
                        // informational, and GetCompressedSize is tried in its place.
                        getCompressedSizeEx = (GetCompressedSizeEx)common_dll.get_func_delegate(hmod, dll_data.function_name, "GetCompressedSizeEx", typeof(GetCompressedSizeEx));
                    }
                    catch (Exception e)
                    {
                        info_msg_add(e.Message + "\n");
                        try
                        {
                            getCompressedSize = (GetCompressedSize)common_dll.get_func_delegate(hmod, dll_data.function_name, "GetCompressedSize", typeof(GetCompressedSize));
                        }
                        catch (Exception e2)
                        {
                            err_msg += e2.Message + "\n";
                        }
                    }
                    try
                    {
                        // GetDate delegateインスタンスの作成
                        getDate = (GetDate)common_dll.get_func_delegate(hmod, dll_data.function_name, "GetDate",  typeof(GetDate));
                    }
                    catch (Exception e)
                    {
                        err_msg += e.Message + "\n";
                    }
                    try
                    {
                        // GetTime delegateインスタンスの作成
                        getTime = (GetTime)common_dll.get_func_delegate(hmod, dll_data.function_name, "GetTime", typeof(GetTime));
                    }
                    catch (Exception e)
                    {
                        err_msg += e.Message + "\n";
                    }
                    try
                    {
                        // GetRatio delegateインスタンスの作成
                        getRatio = (GetRatio)common_dll.get_func_delegate(hmod, dll_data.function_name, "GetRatio", typeof(GetRatio));
                    }
                    catch (Exception e)
                    {
                        err_msg += e.Message + "\n";
                    }
                    // FindNext delegateインスタンスの作成
                    findNext = (FindNext)common_dll.get_func_delegate(hmod, dll_data.function_name, "FindNext", typeof(FindNext));

                    // CloseArchive delegateインスタンスの作成
                    closeArchive = (CloseArchive)common_dll.get_func_delegate(hmod, dll_data.function_name, "CloseArchive", typeof(CloseArchive));

                    // Main delegateインスタンスの作成
                    main = (Main)common_dll.get_func_delegate(hmod, dll_data.function_name, "", typeof(Main));
                }
                catch (Exception e)
                {
                    // Reached when a required export cannot be bound. The DLL is then treated as
                    // not following the common archiver interface.
                    err_msg += "DLL「" + dll_data.dll_file_name + "」は統合アーカイバに基準しておらず、対応できません。" + e.Message + "\n";
                    // hmod is reset so Dispose and the finalizer do not free the library again,
                    // and so the registration is removed here.
                    exec_data.delete(dll_data.dll_file_name, kind, arc_path);
                    common_dll.free(hmod);
                    hmod = IntPtr.Zero;
                    return;
                }
            }

            /// <summary>
            /// Runs only while a library is still loaded, so an instance that was already disposed
            /// or never loaded does nothing here.
            /// </summary>
            ~Multi_Bind()
            {
                if (hmod != IntPtr.Zero)
                {
                    Dispose();
                }
            }
            /// <summary>
            /// Safe to call more than once. Zeroing hmod after the free makes any later call,
            /// including the finalizer's, skip the release.
            /// </summary>
            public void Dispose()
            {
                if (hmod != IntPtr.Zero)
                {
                    exec_data.delete(dll_data.dll_file_name, kind, arc_path);
                    // FreeLibrary関数を呼び出します
                    common_dll.free(hmod);
                    // ハンドルが開放されたので、戻り値を戻す
                    hmod = IntPtr.Zero;
                }
            }

            /// <summary>
            /// Each test runs only when its delegate was bound. A version of 0 fails, checkArchive
            /// runs only for extraction and uses mode 0, and a DLL that reports itself busy fails.
            /// </summary>
            public bool check(bool uncomp_flg)
            {
                if (getVersion != null)
                {
                    if (getVersion() == 0)
                    {
                        err_msg += "DLL「" + dll_data.dll_file_name + "」でバージョン取得に失敗\n";
                        return false;
                    }
                }
                if (uncomp_flg)
                {
                    if (checkArchive != null)
                    {
                        if (!checkArchive(arc_path, 0))
                        {
                            err_msg += "DLL「" + dll_data.dll_file_name + "」で展開不可\n";
                            return false;
                        }
                    }
                }
                if (getRunning != null)
                {
                    if (getRunning())
                    {
                        err_msg += "DLL「" + dll_data.dll_file_name + "」が動作中\n";
                        return false;
                    }
                }
                return true;
            }

            /// <summary>
            /// Count of entries reported by the DLL during the last read, or the cached count when
            /// the cache was used.
            /// </summary>
            public int get_data_count = 0;
            /// <summary>
            /// Set once file_data holds a complete listing, from the cache or the DLL.
            /// </summary>
            private bool read_end_flg = false;
            /// <summary>
            /// Fills file_data with the archive listing. Without reflesh, a complete list is
            /// returned as is, and the cache is tried before the DLL; a list left by a failed read
            /// is read again. With reflesh the list is emptied and always rebuilt from the DLL.
            /// get_data_count counts entries reported by the DLL, duplicates included.
            /// </summary>
            public bool read(bool reflesh = false)
            {
                bool res = true;
                int result = -1;

                // A refresh keeps the same list object when one exists, so holders of file_data
                // see it emptied and refilled.
                if (reflesh)
                {
                    if (file_data != null)
                    {
                        file_data.Clear();
                    }
                    else
                    {
                        file_data = new List<File_Data>();
                    }
                }
                else
                {
                    // A complete earlier listing is reused; a list left by a failed read is
                    // replaced by a new one.
                    if (file_data != null && read_end_flg)
                    {
                        return true;
                    }
                    else
                    {
                        file_data = new List<File_Data>();
                        // get_cash_data fills file_data from the cache for arc_path; a hit ends
                        // the read without touching the DLL.
                        if (get_cash_data(arc_path, ref file_data))
                        {
                            get_data_count = file_data.Count;
                            read_end_flg = true;
                            return true;
                        }
                    }
                }
                // Both are reset before the DLL read, so a failure partway leaves read_end_flg
                // false.
                get_data_count = 0;
                read_end_flg = false;

                bool ctrl_dir;
                // Only a name containing uniso32.dll turns ctrl_dir off, compared in lower case;
                // every other DLL name leaves it on. With it off, the directory attribute adds no
                // trailing separator.
                if (-1 != dll_data.dll_file_name.ToLower().IndexOf("uniso32.dll"))
                {
                    ctrl_dir = false;
                }
                else if (   -1 != dll_data.dll_file_name.ToLower().IndexOf("unlha32.dll") ||
                    -1 != dll_data.dll_file_name.ToLower().IndexOf("unrar32.dll") ||
                    -1 != dll_data.dll_file_name.ToLower().IndexOf("7-zip32.dll"))
                {
                    ctrl_dir = true;
                }
                else if (-1 != dll_data.dll_file_name.ToLower().IndexOf("cab32.dll"))
                {
                    ctrl_dir = true;
                }
                else
                {
                    ctrl_dir = true;
                }

                // The first pass uses the mask *. homeDir_set asks for one more pass with a deeper
                // mask, and lastDir_end makes the directory check run only after the first pass.
                string file_mask = "*";
                bool homeDir_set = false;
                bool lastDir_end = false;
                do
                {
                    // アーカイブをオープンする（モード0：DLLの既定）
                    IntPtr hand = openArchive(hwnd, arc_path, 0);
                    // A failed open ends the whole read at once with false.
                    if (hand == IntPtr.Zero)
                    {
                        err_msg += "DLL「" + dll_data.dll_file_name + "」で「" + arc_path + "のオープンに失敗\n";
                        return false;
                    }

                    try
                    {
                        // Set once this pass adds at least one entry; a pass that adds nothing
                        // stops any further pass.
                        bool read_flg = false;
                        // ファイル検索を行う
                        result = findFirst(hand, file_mask, null);
                        // 検索に引っかかるファイルが見つかった場合ループに入る
                        if (result == 0)
                        {
                            do
                            {
                                //ファイル名を取得する(カレントディレクトリを含まない相対パス)
                                StringBuilder fileName = new StringBuilder(256);
                                // On a name error, res_err_proc decides whether to stop. If it
                                // does not, findNext is called until it returns 0 or -1, so the
                                // failing entry is passed over.
                                if ((result = getFileName(hand, fileName, 256)) != 0)
                                {
                                    if (!res_err_proc(result, Comp_Kind.date_get, null, "GetFileName"))
                                    {
                                        res = false;
                                        break; ;
                                    }
                                    do
                                    {
                                        result = findNext(hand, null);
                                        // -1 means no more entries and is not passed to
                                        // res_err_proc.
                                        if (result != -1)
                                        {
                                            if (!res_err_proc(result, Comp_Kind.date_get, null, "FindNext"))
                                            {
                                                res = false;
                                                break; ;
                                            }
                                        }
                                    } while (result != 0 && result != -1);
                                    if (!res)
                                    {
                                        break;

                                    }
                                }
                                else
                                {
                                    // The name is read into a 256-character buffer and its
                                    // separators are normalised before any test on its ending.
                                    string rel_path = dir_sep_char_change(fileName.ToString());
                                    fileName.Clear();
                                    File_Data.KIND kind = File_Data.KIND.FILE;
                                    if (getAttribute != null)
                                    {
                                        FileAttributes attr = (FileAttributes)getAttribute(hand);
                                        // A directory entry reported without a trailing separator
                                        // gets one; for example, on Windows, docs becomes docs\.
                                        if (ctrl_dir && (attr & FileAttributes.Directory) == FileAttributes.Directory)
                                        {
                                            if (!rel_path.EndsWith(Path.DirectorySeparatorChar.ToString()))
                                            {
                                                rel_path += Path.DirectorySeparatorChar;
                                            }
                                        }
                                    }
                                    // An entry is classed as a directory only by its trailing
                                    // separator, so that character is what marks DIR entries.
                                    if (rel_path.EndsWith(Path.DirectorySeparatorChar.ToString()))
                                    {
                                        kind = File_Data.KIND.DIR;
                                    }

                                    // Stays -1 when neither size export was bound. A failure of
                                    // the Ex call aborts the listing.
                                    long size = -1;
                                    if (getOriginalSizeEx != null)
                                    {
                                        if (!getOriginalSizeEx(hand, ref size))
                                        {
                                            //失敗
                                            err_msg += "DLL「" + dll_data.dll_file_name + "」でファイルサイズの取得に失敗\n";
                                            res = false;
                                            break;
                                        }
                                    }
                                    else if (getOriginalSize != null)
                                    {
                                        size = getOriginalSize(hand);
                                    }

                                    // Same rule as the original size: -1 when unbound, and an Ex
                                    // failure stops the read.
                                    long comp_size = -1;
                                    if (getCompressedSizeEx != null)
                                    {
                                        if (!getCompressedSizeEx(hand, ref comp_size))
                                        {
                                            //失敗
                                            err_msg += "DLL「" + dll_data.dll_file_name + "」で圧縮サイズの取得に失敗\n";
                                            res = false;
                                            break;
                                        }
                                    }
                                    else if (getCompressedSize != null)
                                    {
                                        comp_size = getCompressedSize(hand);
                                    }
                                    DateTime date;
                                    // Both the date and time exports are needed; with either
                                    // missing, the date is DateTime.MinValue.
                                    if (getDate != null && getTime != null)
                                    {
                                        UInt16 dosDate = getDate(hand);
                                        UInt16 dosTime = getTime(hand);
                                        date = MsDosTimeToDateTime(dosDate, dosTime);
                                    }
                                    else
                                    {
                                        date = DateTime.MinValue;
                                    }
                                    // -1 when the DLL has no GetRatio export.
                                    int ratio = -1;
                                    if (getRatio != null)
                                    {
                                        ratio = getRatio(hand);
                                    }

                                    // On the deeper pass, the list is searched for the entry. The
                                    // first entry already listed is not added again and clears
                                    // homeDir_set, which prevents a third pass.
                                    bool exist = false;
                                    if (homeDir_set)
                                    {
                                        foreach (File_Data data in file_data)
                                        {
                                            if (path_equals(data.file_name, rel_path))
                                            {
                                                exist = true;
                                                homeDir_set = false;
                                                break;
                                            }
                                        }
                                    }
                                    if (!exist)
                                    {
                                        // Entries checked and not found, and all entries once
                                        // homeDir_set is cleared, are appended.
                                        file_data.Add(new File_Data(rel_path, date, size, comp_size, ratio, kind));
                                    }

                                    // Counted whether or not the entry was added, so duplicates
                                    // from the deeper pass are included.
                                    get_data_count++;
                                    read_flg = true;

                                    // 次を検索する
                                    result = findNext(hand, null);
                                    // 失敗の場合
                                    if (result != -1)
                                    {
                                        if (!res_err_proc(result, Comp_Kind.date_get, null, "FindNext"))
                                        {
                                            res = false;
                                            break; ;
                                        }
                                        result = 0;
                                    }

                                }
                            } while (result == 0);
                        }
                        else
                        {
                            // On the first pass, no match means an empty archive: an info message
                            // is added and the read ends with true. On the deeper pass the loop
                            // falls through.
                            if (result == -1)
                            {
                                if (!homeDir_set)
                                {
                                    info_msg_add("圧縮ファイル「" + arc_path + "」の中身はありません。\n");
                                    res = true;
                                    break; ;
                                }
                            }
                            else
                            {
                                // Any other FindFirst code goes to res_err_proc, which decides
                                // whether the read fails.
                                if (!res_err_proc(result, Comp_Kind.date_get, null, "FindFirst"))
                                {
                                    res = false;
                                    break; ;
                                }
                            }
                        }

                        // Runs once, after the first pass. If no listed directory has entries at
                        // its next level, the deeper pass stays requested. If any directory has
                        // such entries, or there are no directories at all, it is cancelled.
                        if (!lastDir_end)
                        {
                            lastDir_end = true;
                            bool dir_flg = false; 
                            homeDir_set = true;
                            foreach (File_Data fd in file_data)
                            {
                                if (fd.kind == File_Data.KIND.DIR)
                                {
                                    dir_flg = true;
                                    // path_next_level with an empty second argument gives the
                                    // level that get_level_files looks up in file_data.
                                    string directory = path_next_level(fd.file_name, string.Empty);
                                    List<Level_File_Data> leveldir_data = null;
                                    try
                                    {
                                        leveldir_data = get_level_files(directory, file_data);
                                        if (leveldir_data.Count > 0)
                                        {
                                            homeDir_set = false;
                                            break;
                                        }
                                    }
                                    finally
                                    {
                                        leveldir_data.Clear();
                                        leveldir_data = null;
                                    }
                                }
                            }
                            if (!dir_flg)
                            {
                                homeDir_set = false;
                            }
                        }
                        // A pass that adds nothing never asks for another, so the outer loop
                        // cannot repeat on an empty result.
                        if (!read_flg)
                        {
                            homeDir_set = false;
                        }

                    }
                    catch (Exception e)
                    {
                        err_msg += e.Message + "\n";
                        res = false;
                    }
                    finally
                    {
                        // Runs after every successful open, even when the pass failed. A nonzero
                        // code is shown as four hex digits, so 5 prints as 0x0005.
                        result = closeArchive(hand);
                        if (result != 0)
                        {
                            err_msg += "DLL「" + dll_data.dll_file_name + "」でクローズ（CloseArchive）で失敗(0x" +result.ToString("x4") + ")\n";
                            res = false;
                        }
                    }

                    // Moves the mask one level deeper. For example, on Windows * becomes *\*,
                    // which is used for the single extra pass.
                    if (homeDir_set)
                    {
                        //ホームフォルダのチェック
                        file_mask = file_mask + Path.DirectorySeparatorChar + "*";
                    }
                }
                while (homeDir_set && res);
                // Marks the list complete only when every pass succeeded, so the next read()
                // without reflesh reads again after a failure.
                read_end_flg = res;
                return res;
            }
        }
        #endregion

    }
}
