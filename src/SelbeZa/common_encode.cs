/*
 * Maps between display names, Encoding objects and list positions for a fixed set of text
 * encodings, and guesses the encoding of a file from its bytes. get_file_encode reads the whole
 * file, using a temporary copy when the direct read fails. It tries byte-order marks with
 * DetectEncodingFromBOM and runs the DetectEncode heuristics only when none match.
 * get_file_encode_default replaces a null result with default_encode. The lookup methods rely on
 * encode_str_list and encode_code_list being parallel arrays indexed by encode_index, whose last
 * slot means automatic detection and holds null; most lookups that miss show a message box and
 * fall back to index 0.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using Microsoft.VisualBasic.FileIO;
using System.Security.Cryptography;


namespace SelbeZa
{
    /// <summary>
    /// All members are static, so the lists and default_encode are shared by every caller in the
    /// process.
    /// </summary>
    class common_encode
    {
        /// <summary>
        /// Each value is the position of the same encoding in encode_str_list and encode_code_list,
        /// so inserting or reordering an entry means changing all three together. default_encode
        /// reads encode_code_list at sjis, which works because static field initializers run in
        /// textual order and encode_code_list is declared above it.
        /// </summary>
        public enum encode_index
        {
            sjis  ,// 0
            jis   ,// 1
            ascii ,// 2
            big_uni,// 3
            uni   ,// 4
            utf32 ,// 5
            utf32be,//6
            utf7  ,// 7
            utf8  ,// 8
            euc   ,// 9
            /// <summary>
            /// auto is the last index; its slot in encode_code_list is null, so lookups that return
            /// that slot hand back null to mean automatic detection.
            /// </summary>
            auto     // 10
        }

        /// <summary>
        /// エンコードリスト・文字列
        /// </summary>
        public static readonly string[] encode_str_list = {
                "default(Shift-JIS)",
                "ISO-2022-JP(JIS)",
                "ASCII",
                "BigEndianUnicode(UTF-16)",
                "Unicode(UTF-16)",
                "UTF-32",
                "UTF-32(BigEndian)",
                "UTF-7",
                "UTF-8",
                "EUC",
                "AUTO"
        };

        /// <summary>
        /// エンコードリスト・エンコード型
        /// </summary>
        public static readonly Encoding[] encode_code_list =
        {
            Encoding.Default,
            Encoding.GetEncoding( "iso-2022-jp" ),
            Encoding.ASCII,
            Encoding.BigEndianUnicode,
            Encoding.Unicode,
            Encoding.UTF32,
            Encoding.GetEncoding( "utf-32be" ),
            Encoding.UTF7,
            Encoding.UTF8,
            Encoding.GetEncoding( "EUC-JP" ),
            null
        };
        /// <summary>
        /// デフォルトのエンコード
        /// </summary>
        public static Encoding default_encode = encode_code_list[(int)encode_index.sjis];

        /// <summary>
        /// テキストファイルのエンコード取得
        /// </summary>
        /// <param name="path">Pathw</param>
        public static Encoding get_file_encode_default( string path )
        {
            // get_file_encode returns null for a missing file, an unreadable file and undecidable
            // content alike, so all three cases end up with default_encode here.
            Encoding encode = get_file_encode( path );
            if( encode == null )
            {
                encode = default_encode;
            }
            return encode;
        }

        /// <summary>
        /// テキストファイルのエンコード取得
        /// </summary>
        /// <param name="path">Pathw</param>
        public static Encoding get_file_encode( string path )
        {
            // File.Exists is also false for a directory or an inaccessible path; returning null
            // lets the caller choose a fallback.
            if( !File.Exists( path ) )
            {
                return null;
            }
            Byte[] bytes;

            try
            {
                // The whole file is loaded so detection sees every byte; memory use grows with
                // file size.
                bytes = File.ReadAllBytes( path );
            }
            catch
            {
                // 他プロセス使用中などは、一時フォルダ利用で読み込む（遅いけど）
                string temp_dir = common_path.common_dir_add(
                       common_path.get_parent_path(
                            Assembly.GetEntryAssembly().Location ),
                    "temp" );
                // The copy keeps the source file name inside a "temp" folder beside the entry
                // executable.
                string temp_path = common_path.common_dir_add(
                                    temp_dir,
                                    common_path.get_file_name( path ) );
                // Any failure in copying, reading or cleanup returns null. File.Copy is called
                // without overwrite, so a file of the same name already in the temp folder makes
                // the copy throw and the method return null.
                try
                {
                    common_file.parent_dir_make( temp_path );
                    File.Copy( path, temp_path );
                    bytes = File.ReadAllBytes( temp_path );
                    File.Delete( temp_path );
                    common_file.dir_delete_empty( temp_dir );
                }
                catch
                {
                    return null;
                }
            }
            //byte[]を解析して文字コードを取得する
            Encoding encode = DetectEncodingFromBOM( bytes );
            // The BOM check runs first because a mark is decisive; DetectEncode only sees data
            // without one, such as BOM-less UTF-8.
            if( encode == null )
            {
                encode = DetectEncode( bytes );
            }

            // メモリ解放
            bytes = null;

            return encode;
        }

        /// <summary>
        /// BOMから文字コードを判別する
        /// （UTF-8以外は、これでほとんど判別できる）
        /// </summary>
        /// <param name="bytes">ファイル読み込みバイト配列（最初の4バイト）</param>
        static Encoding DetectEncodingFromBOM( byte[] bytes )
        {
            // Signatures are checked from shortest to longest, each behind a length test so no
            // index runs past the array; empty or one-byte input returns null.
            if( bytes.Length < 2 )
            {
                return null;
            }
            if( bytes[0] == 0xfe && bytes[1] == 0xff )
            {
                return Encoding.BigEndianUnicode;
            }
            // FF FE also begins the UTF-32 little-endian mark FF FE 00 00, so the four-byte test
            // has to come before the UTF-16 answer or UTF-32 LE files would be read as UTF-16.
            if( bytes[0] == 0xff && bytes[1] == 0xfe )
            {
                if( 4 <= bytes.Length &&
                    bytes[2] == 0 && bytes[3] == 0 )
                {
                    return Encoding.UTF32;
                }
                else
                {
                    return Encoding.Unicode;
                }
            }

            if( bytes.Length < 3 )
            {
                return null;
            }
            if( bytes[0] == 0xef && bytes[1] == 0xbb && bytes[2] == 0xbf )
            {
                return Encoding.UTF8;
            }

            if( bytes.Length < 4 )
            {
                return null;
            }
            // 00 00 FE FF is the UTF-32 big-endian mark; it shares no leading bytes with the
            // earlier checks.
            if( bytes[0] == 0x00 && bytes[1] == 0x00 &&
                bytes[2] == 0xfe && bytes[3] == 0xff )
            {
                return Encoding.GetEncoding( "utf-32be" );
            }

            return null;
        }

        /// <summary>
        /// Heuristics for data without a BOM, applied in a fixed order: UTF-16/binary check, pure
        /// ASCII, ISO-2022-JP escape sequences, then a score contest between Shift-JIS, EUC-JP and
        /// UTF-8. Empty input skips every loop with isAscii still true, so it comes back as ASCII.
        /// </summary>
        static Encoding DetectEncode( byte[] bytes )
        {
            int len = bytes.Length;
            byte c1, c2, c3, c4 = 0;

            //
            // utf-16か判定
            //
            Boolean isBinary = false;
            for( int i = 0 ; i < len ; i++ )
            {
                c1 = bytes[i];
                // Bytes 0x00–0x06, 0x7F and 0xFF mark the data as binary. A 0x00 followed by a
                // byte up to 0x7F returns UTF-16 little-endian at once: "AB" stored as 41 00 42 00
                // hits 0x00 at index 1 with 0x42 next.
                if( c1 <= 0x06 || c1 == 0x7F || c1 == 0xFF )
                {
                    isBinary = true;
                    if( c1 == 0x00 && i < len - 1 && bytes[i + 1] <= 0x7F )
                    {
                        return Encoding.Unicode;
                    }
                }
            }
            // Control bytes were seen but no 00-then-ASCII pair, e.g. a lone 0x00 as the last
            // byte, so no text encoding is reported.
            if( isBinary )
            {
                return null;
            }

            //
            // ascii
            //
            Boolean isAscii = true;
            for( int i = 0 ; i < len ; i++ )
            {
                c1 = bytes[i];
                // ESC (0x1B) counts as non-ASCII so that ISO-2022-JP text, which is 7-bit apart
                // from its escape sequences, is not reported as plain ASCII.
                if( c1 == 0x1B || 0x80 <= c1 )
                {
                    isAscii = false;
                    break;
                }
            }
            if( isAscii )
            {
                return Encoding.ASCII;
            }

            // The bound len - 2 keeps bytes[i + 2] in range; the longer sequences test len again
            // before reading further.
            for( int i = 0 ; i < len - 2 ; i++ )
            {
                c1 = bytes[i];
                c2 = bytes[i + 1];
                c3 = bytes[i + 2];

                //
                // jis
                //
                if( c1 == 0x1B )
                {
                    if( c2 == 0x24 && c3 == 0x40 )
                    {
                        return Encoding.GetEncoding( "iso-2022-jp" );
                    }
                    else if( c2 == 0x24 && c3 == 0x42 )
                    {
                        return Encoding.GetEncoding( "iso-2022-jp" );
                    }
                    else if( c2 == 0x28 )
                    {
                        if( c3 == 0x42 || c3 == 0x4A )
                        {
                            return Encoding.GetEncoding( "iso-2022-jp" );
                        }
                    }
                    if( c2 == 0x28 && c3 == 0x49 )
                    {
                        return Encoding.GetEncoding( "iso-2022-jp" );
                    }
                    else if( i < len - 3 )
                    {
                        c4 = bytes[i + 3];
                        if( c2 == 0x24 && c3 == 0x28 && c4 == 0x44 )
                        {
                            return Encoding.GetEncoding( "iso-2022-jp" );
                        }
                        else if( i < len - 5 &&
                            c2 == 0x26 && c3 == 0x40 && c4 == 0x1b &&
                            bytes[i + 4] == 0x24 && bytes[i + 5] == 0x42 )
                        {
                            return Encoding.GetEncoding( "iso-2022-jp" );
                        }
                    }
                }
            }

            // Three separate passes score the same bytes; each adds the length of every sequence
            // valid for its encoding and skips past it so trailing bytes are not recounted as lead
            // bytes.
            int sjis = 0;
            int euc = 0;
            int utf8 = 0;

            for( int i = 0 ; i < len - 1 ; i++ )
            {
                c1 = bytes[i];
                c2 = bytes[i + 1];

                //
                // SJIS
                //
                if( ( 0x81 <= c1 && c1 <= 0x9F ) ||
                    ( 0xE0 <= c1 && c1 <= 0xFC ) )
                {
                    // Lead 81–9F or E0–FC with trail 40–7E or 80–FC; these ranges are wide, so
                    // UTF-8 and EUC-JP bytes also score here.
                    if( ( 0x40 <= c2 && c2 <= 0x7E ) ||
                        ( 0x80 <= c2 && c2 <= 0xFC ) )
                    {
                        sjis += 2;
                        i++;
                    }
                }
            }
            for( int i = 0 ; i < len - 1 ; i++ )
            {
                c1 = bytes[i];
                c2 = bytes[i + 1];

                //
                // EUC
                //
                if( ( ( 0xA1 <= c1 && c1 <= 0xFE ) &&
                      ( 0xA1 <= c2 && c2 <= 0xFE ) ) ||
                    ( c1 == 0x8E && ( 0xA1 <= c2 && c2 <= 0xDF ) ) )
                {
                    // EUC-JP two-byte forms are A1–FE A1–FE and 8E A1–DF; the three-byte 8F form
                    // is tried only when the pair fails and a third byte exists.
                    euc += 2;
                    i++;
                }
                else if( i < len - 2 )
                {
                    c3 = bytes[i + 2];
                    if( c1 == 0x8F &&
                    ( 0xA1 <= c2 && c2 <= 0xFE ) && ( 0xA1 <= c3 && c3 <= 0xFE ) )
                    {
                        euc += 3;
                        i += 2;
                    }
                }
            }
            for( int i = 0 ; i < len - 1 ; i++ )
            {
                c1 = bytes[i];
                c2 = bytes[i + 1];

                //
                // UTF-8
                //
                if( ( 0xC0 <= c1 && c1 <= 0xDF ) &&
                    ( 0x80 <= c2 && c2 <= 0xBF ) )
                {
                    // Only two-byte (lead C0–DF) and three-byte (lead E0–EF) UTF-8 sequences
                    // score. Example: "あ" as E3 81 82 gives UTF-8 3, Shift-JIS 2 (E3 81 passes as
                    // a pair) and EUC-JP 0, so UTF-8 wins.
                    utf8 += 2;
                    i++;
                }
                else if( i < len - 2 )
                {
                    c3 = bytes[i + 2];
                    if( ( 0xE0 <= c1 && c1 <= 0xEF ) &&
                        ( 0x80 <= c2 && c2 <= 0xBF ) &&
                        ( 0x80 <= c3 && c3 <= 0xBF ) )
                    {
                        utf8 += 3;
                        i += 2;
                    }
                }
            }

            //
            // もっとも得点の高いエンコードを選ぶ
            //
            if( euc > sjis && euc > utf8 )
            {
                return Encoding.GetEncoding( "EUC-JP" );
            }
            else if( sjis > euc && sjis > utf8 )
            {
                // Shift-JIS is reported as Encoding.Default, the same entry as encode_code_list
                // index 0.
                return Encoding.Default;
            }
            else if( utf8 > euc && utf8 > sjis )
            {
                return Encoding.UTF8;
            }
            // A tie for the top score, including all three at zero, returns null, which
            // get_file_encode_default turns into default_encode.
            return null;
        }

        /// <summary>
        /// エンコード文字列に対応するリスト番号を取得(見つからない場合は、例外出すか、defaultを返す)
        /// </summary>
        public static int get_encode_index( string str )
        {
            // Non-throwing form: unknown names quietly become index 0.
            return get_encode_index( str, false );
        }
        public static int get_encode_index( string str, bool throw_exception )
        {
            // Exact, case-sensitive match against the display names; the literal 自動判別 is accepted
            // as another name for the last entry.
            int i = Array.IndexOf( encode_str_list, str );
            if( i < 0 )
            {
                if( str.Equals( "自動判別" ) )
                {
                    i = encode_str_list.Length - 1;
                }
                else
                {
                    // When throw_exception is set this index 0 value is never returned, because
                    // the throw follows.
                    i = (int)encode_index.sjis;
                    if( throw_exception )
                    {
                        throw new ArgumentException( "encode_ng : " + str,
                                                    "original" );
                    }
                }
            }
            return i;
        }

        /// <summary>
        /// エンコード型に対応するリスト番号を取得
        /// </summary>
        public static int get_encode_index( Encoding encode )
        {
            // Array.IndexOf compares with Equals; null matches the last slot because that slot
            // holds null.
            int i = Array.IndexOf( encode_code_list, encode );
            if( i < 0 )
            {
                // エンコードが見つからなかったら、デフォルトに
                MessageBox.Show( "エンコードの取得に失敗しました。（" + encode.BodyName + "）\nデフォルトで処理を行います。",
                                 "エンコード取得エラー", MessageBoxButtons.OK );
                // An encoding absent from the list shows a dialog and maps to index 0.
                i = (int)encode_index.sjis;
            }
            return i;
        }

        /// <summary>
        /// エンコード文字列（インデックス指定）に対応するエンコードを取得
        /// </summary>
        public static Encoding get_encode( string str, int index )
        {
            // Non-throwing form: an unknown name shows a dialog and yields default_encode.
            return get_encode( str, index, false );
        }
        public static Encoding get_encode( string str, int index, bool throw_exception )
        {
            Encoding encode = default_encode;

            // インデックス指定
            int i = 0;
            // Only the tail of str from index onward is compared, e.g. "enc=UTF-8" with index 4
            // gives "UTF-8" and so Encoding.UTF8; an index past the string length makes Substring
            // throw.
            string check_str = str.Substring( index );
            if( -1 != ( i = Array.IndexOf( encode_str_list, check_str ) ) )
            {
                encode = encode_code_list[i];
            }
            else if( check_str.Equals( "自動判別" ) )
            {
                // null means automatic detection; "AUTO" reaches the same null through the list
                // lookup.
                encode = null;
            }
            else
            {
                if( throw_exception )
                {
                    throw new ArgumentException( "encode_ng : " + check_str,
                                                "original" );
                }
                else
                {
                    // リストに存在しない場合はデフォルトに。
                    MessageBox.Show( "エンコードの取得に失敗しました。（" + str + "）\nデフォルトで処理を行います。",
                                        "エンコード取得エラー", MessageBoxButtons.OK );
                }
            }

            return encode;
        }
        public static Encoding get_encode( string str )
        {
           // Compares the whole string, starting at position 0.
           return get_encode( str, 0 );
        }
        public static Encoding get_encode( string str, bool throw_exception )
        {
            return get_encode( str, 0, throw_exception );
        }
        public static Encoding get_encode( int index )
        {
            Encoding encode = default_encode;
            // Valid indices run from 0 to the last list position; the last one returns null for
            // auto, anything outside shows a dialog and returns default_encode.
            if( encode_str_list.Length > index && 
                index >= 0 )
            {
                encode = encode_code_list[index];
            }
            else
            {
                // リストに存在しない場合はデフォルトに。
                MessageBox.Show( "エンコードの取得に失敗しました。（インデックス：" + index.ToString() + "）\nデフォルトで処理を行います。",
                                    "エンコード取得エラー", MessageBoxButtons.OK );
            }

            return encode;
        }

        /// <summary>
        /// エンコード型に対応するエンコード文字列を取得
        /// </summary>
        public static string get_encode_str( Encoding encode )
        {
            string encode_str = encode_str_list[(int)encode_index.sjis];
            int i = 0;
            // null finds the AUTO slot and returns "AUTO"; an encoding not in the list shows a
            // dialog and returns the index 0 name.
            if( -1 != ( i = Array.IndexOf( encode_code_list, encode ) ) )
            {
                encode_str = encode_str_list[i];
            }
            else
            {
                // リストに存在しない場合はデフォルトに。
                MessageBox.Show( "エンコードの取得に失敗しました。（" + encode.ToString() + "）\nデフォルトで処理を行います。",
                                    "エンコード取得エラー", MessageBoxButtons.OK );
            }

            return encode_str;
        }

        /// <summary>
        /// エンコードリストのインデックスに対応するエンコード文字列を取得
        /// </summary>
        public static string get_encode_str( int index )
        {
            string encode_str = encode_str_list[(int)encode_index.sjis];
            // Same bounds rule as get_encode(int): out-of-range indices show a dialog and give the
            // index 0 name.
            if( encode_str_list.Length > index && 
                index >= 0 )
            {
                encode_str = encode_str_list[index];
            }
            else
            {
                // リストに存在しない場合はデフォルトに。
                MessageBox.Show( "エンコードの取得に失敗しました。（" + index.ToString() + "）\nデフォルトで処理を行います。",
                                    "エンコード取得エラー", MessageBoxButtons.OK );
            }

            return encode_str;
        }


        /// <summary>
        /// Items are added in encode_str_list order, so the box's SelectedIndex is directly an
        /// encode_index value usable with get_encode(int). The method always returns true.
        /// </summary>
        public static bool set_encode_str_for_comboBox( ComboBox c_box, int select_index = 0 )
        {
            c_box.Items.Clear();

            foreach( var encode in common_encode.encode_str_list )
            {
                c_box.Items.Add( encode );
            }

            // A select_index outside the item range makes the ComboBox setter throw.
            c_box.SelectedIndex = select_index;

            return true;
        }

        /// <summary>
        /// エンコードチェック用
        /// </summary>
        /// <param name="check_str">チェック文字列</param>
        /// <param name="src_encode">元のエンコード</param>
        /// <param name="title">チェック文字列タイトル</param>
        public static void encode_check( string check_str, Encoding src_encode, string title )
        {
            try
            {
                // Diagnostic only: check_str is encoded once with src_encode, and those same bytes
                // are decoded with every encoding the runtime lists, appending one "codepage:text"
                // line per encoding to encode_check.txt in the current working directory.
                EncodingInfo[] ecodingInfos = Encoding.GetEncodings();
                byte[] check_bytes = src_encode.GetBytes( check_str );

                using( var sw = new StreamWriter( "encode_check.txt", true ) )
                {
                    sw.WriteLine( "\n「" + title + "」(" + src_encode.CodePage + ")\n" );

                    foreach( EncodingInfo ei in ecodingInfos )
                    {
                        try
                        {
                            string decode_str = Encoding.GetEncoding( ei.CodePage ).GetString( check_bytes );
                            sw.WriteLine( ei.CodePage.ToString() + ":" + decode_str );
                        }
                        catch
                        {
                            // A decoder that throws gets a failure marker so the remaining code
                            // pages still run; errors outside the loop, such as the file failing
                            // to open, are swallowed without notice.
                            sw.WriteLine( ei.CodePage.ToString() + ":失敗" );
                        }
                    }
                }

            }
            catch
            {

            }
        }


    }
}
