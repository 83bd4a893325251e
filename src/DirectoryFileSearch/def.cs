/*
 * Holds shared definitions: enums that number search kinds, write kinds, context entries, settings
 * tabs and list columns, two string tables indexed by disp_kind values, default encodings and a
 * list of file patterns. None of it runs logic. The enum values act as indexes or codes, so their
 * order and explicit numbers must stay in step with the two disp_kind arrays.
 */
using System;
using System.Text;

namespace DirectoryFileSearch
{
    /// <summary>
    /// Contains only nested types and static members, so it is used through the class name, as in
    /// def.disp_kind_str.
    /// </summary>
    class def
    {
        /// <summary>
        /// Numbering starts at 1, so a default value of 0 matches no named member; the same holds
        /// for file_src_kind.
        /// </summary>
        public enum dir_src_kind { nomal = 1, nomal_hit, easy, easy_hit }
        public enum file_src_kind { file = 1, dir_info, spec_nomal, spec_easy, spec_nomal_arc, spec_easy_arc, file_easy, file_arc, file_easy_arc }
        /// <summary>
        /// Each info member equals its nomal member plus 128: 1 + 128 = 129, 2 + 128 = 130 and 3 +
        /// 128 = 131. The 128 bit is therefore the only difference between each pair.
        /// </summary>
        public enum file_write_kind {
            non = 0,
            spec_file_nomal = 1,
            arc_file_nomal = 2,
            integration_nomal = 3,
            spec_file_info = 129,
            arc_file_info = 130,
            integration_info = 131
        }
        //追加したtextbox_contextの分だけenumを追加する
        public enum text_context_index
        {
            /// <summary>
            /// Each value is the member's position, with the separator entries line_1 to line_4
            /// counted, so inserting a member shifts every later value by one.
            /// </summary>
            undo = 0,
            line_1,
            cut,
            copy,   //標準functionのコピーとかぶるため
            paste,  //標準functionのペーストとかぶるため
            del,
            line_2,
            all_select,
            line_3,
            text_change,
            text_undo,
            text_history,
            line_4,
            text_setting,
            specitic_file
        }
        public enum result_context_index
        {
            hit,
            bikou,
            print,
        }
        public enum change_context_index
        {
            text_change,
            text_undo,
            text_history,
            text_setting,
        }
        public enum history_context_index
        {
            all_copy,
            file_copy,
            dir_copy,
            exec,
            dir_disp,
            del,
            line_1,
            search,
            line_2,
            print,
        }
        public enum setting_tab_num
        {
            /// <summary>
            /// Tabs are numbered from 0 in the order listed, from jouken = 0 to encode = 6.
            /// </summary>
            jouken, out_file, out_str, disp, comp, comp_mode, encode
        }
        //設定画面表示タブ（-1：前回表示タブ）
        public class setting_tab_index
        {
            /// <summary>
            /// This value lies outside setting_tab_num's 0 to 6 range, so it cannot equal a real
            /// tab number.
            /// </summary>
            public const int SETTING = -1;
        }
        //指定ファイル検索しない種別
        public class spec_kind
        {
            public const Form1.Search_Data.SpecificSearchKind non = Form1.Search_Data.SpecificSearchKind.non;
            public const Form1.Search_Data.SpecificSearchKind dir_spec = Form1.Search_Data.SpecificSearchKind.non;
        }
        //実行方法
        public enum execute_technique
        {
            INSIDE_SHELL_EXEC = 0,      //関連付けで開く
            INSIDE_EXPLORER_EXEC,       //エクスプローラで開く
        }
        public enum disp_kind
        {
            /// <summary>
            /// Members 0 to 22 run without gaps and match disp_kind_str and disp_kind_str_2 by
            /// position.
            /// </summary>
            filesrc = 0,    //F
            dirsrc_dir,     //D-D
            dirsrc_file,    //D-F
            dirsrc_info,    //D-I
            specsrc_nomal,  //D-S
            specsrc_easy,   //E-S
            easysrc_dir,    //E-D
            easysrc_file,   //E-F
            under_nomal,     //D-U
            under_easy,     //E-U
            infomation,     //INFO
            dirsrc_arc_file,    //D-A-F
            easysrc_arc_file,   //E-A-F
            specsrc_nomal_arc,  //D-A-S
            specsrc_easy_arc,   //E-A-S
            filesrc_easy,
            filesrc_arc,
            filesrc_easy_arc,
            dirsrc_arc_dir,    //D-A-D
            easysrc_arc_dir,   //E-A-D
            under_arc_nomal,     //D-A-U
            under_arc_easy,     //E-A-U
            err,            //ERR
            /// <summary>
            /// These three jump to 97 to 99, past the last array index of 22, so neither string
            /// table has an entry for them.
            /// </summary>
            progress_set = 97,
            disp = 98,
            disp_path = 99
        }

        /// <summary>
        /// Short codes indexed by a disp_kind member's int value; for example,
        /// (int)disp_kind.filesrc_easy is 15, giving "F-E", and err is 22, giving "ERR". The array
        /// has 23 entries, numbered 0 to 22.
        /// </summary>
        public static String[] disp_kind_str = {"F"              //0
											    , "D-D"            //1
											    , "D-F"            //2
											    , "D-I"            //3
											    , "D-S"            //4
											    , "E-S"            //5
											    , "E-D"            //6
											    , "E-F"            //7   
											    , "D-U"            //8
                                                , "E-U"            //9    
                                                , "INFO"         //10
                                                , "D-A-F"          //11
                                                , "E-A-F"          //12
                                                , "D-A-S"          //13
                                                , "E-A-S"          //14
                                                , "F-E"            //15
                                                , "F-A"            //16
                                                , "F-E-A"          //17
                                                , "D-A-D"          //18
                                                , "E-A-D"          //19
                                                , "D-A-U"          //20
                                                , "E-A-U"          //21
                                                , "ERR"          //22
											    };
        /// <summary>
        /// Labels in the same order as disp_kind_str, so one index gives both forms; for example,
        /// index 3 gives "D-I" and "情報ファイル内".
        /// </summary>
        public static String[] disp_kind_str_2 = { "ファイル内"                     //0
                                                , "ディレクトリ名"                  //1
                                                , "ファイル名"                      //2
                                                , "情報ファイル内"                  //3
                                                , "指定ファイル内"                  //4
                                                , "指定ファイル内（簡易）"          //5
                                                , "ディレクトリ名（簡易）"          //6
                                                , "ファイル名（簡易）"              //7
                                                , "下位表示"                        //8
                                                , "下位表示（簡易）"                //9
                                                , "情報表示"                        //10
                                                , "圧縮ファイル内ファイル名"        //11
                                                , "圧縮ファイル内ファイル名（簡易）"//12
                                                , "圧縮ファイル内の指定ファイル内"  //13
                                                , "圧縮ファイル内の指定ファイル内（簡易）"      //14
                                                , "ファイル内（簡易）"              //15
                                                , "圧縮ファイル内のファイル内"      //16
                                                , "圧縮ファイル内のファイル内(簡易）"        //17
                                                , "圧縮ファイル内のディレクトリ名"  //18
                                                , "圧縮ファイル内のディレクトリ名（簡易）"      //19
                                                , "圧縮ファイル内の下位表示"        //20
														, "圧縮ファイル内の下位表示（簡易）"	//21
                                                , "エラー（デバッグ用）"};                   //22
        public static String encode_set_str = "<";
        /// <summary>
        /// Column positions count from 0, from kind = 0 to bikou = 4, and the column enums below
        /// number their members the same way.
        /// </summary>
        public enum column_index
        {
            kind, path, size, time, bikou
        }
        public enum comp_mode_columns
        {
            file_name,file_size,write_time
        }
        public enum file_list_columns
        {
            file_name,encode
        }
        public enum file_Specified_columns
        {
            file_path,encode
        }
        public enum file_Integration_columns
        {
            file_name, encode, file_size
        }
        /// <summary>
        /// Each field starts as Encoding.Default, which is the system ANSI code page on .NET
        /// Framework and UTF-8 on .NET Core and later. The fields are separate and not readonly, so
        /// reassigning one leaves the others unchanged.
        /// </summary>
        public static System.Text.Encoding default_info_encode = System.Text.Encoding.Default;
        public static System.Text.Encoding default_read_encode = System.Text.Encoding.Default;
        public static System.Text.Encoding default_all_file_encode = System.Text.Encoding.Default;
        public static System.Text.Encoding default_easy_read_encode = System.Text.Encoding.Default;
        public static System.Text.Encoding default_conf_encode = System.Text.Encoding.Default;
        public static System.Text.Encoding default_out_encode = System.Text.Encoding.Default;
        public static String search_str = "【検索文字列】";
        /// <summary>
        /// Nine wildcard patterns, each made of "*." followed by an extension.
        /// </summary>
        public static String[] source_extension =
        {
            "*.c",
            "*.h",
            "*.cs",
            "*.cc",
            "*.cxx",
            "*.cp",
            "*.cpp",
            "*.java",
            "*.js"
        };
    }
}
