/*
 * Defines string constants for a line-based key/value text format. Most are a "$name$=" prefix
 * that a value is appended to, and the rest are complete lines pairing a key with "true" or
 * "false". The class holds nothing but these constants, so any reading, matching or writing of
 * text is done by code that refers to them.
 */
namespace DirectoryFileSearch
{
    /// <summary>
    /// Every member is const, so each value is fixed at compile time and copied into each place
    /// that uses it.
    /// </summary>
    class ConfString
    {
        /// <summary>
        /// Prefix keys end in "=", so a full line is the prefix followed by its value; for example,
        /// DIR_PATH followed by a path gives "$dir_path$=" and then that path.
        /// </summary>
        public const string CONF_ENCODE = "$conf_encode$=";
        public const string DIR_PATH = "$dir_path$=";
        public const string FILE_PATH = "$file_path$=";
        public const string SEPARATOR = "$separator$=";
        /// <summary>
        /// Flag constants include the value itself, so a line equals one of these only when it
        /// reads exactly "$checkN$=true"; a "false" or empty value is a different string.
        /// </summary>
        public const string CHECK1_TRUE = "$check1$=true";
        public const string CHECK2_TRUE = "$check2$=true";
        public const string CHECK3_TRUE = "$check3$=true";
        public const string CHECK4_TRUE = "$check4$=true";
        public const string CHECK5_TRUE = "$check5$=true";
        public const string CHECK6_TRUE = "$check6$=true";
        public const string CHECK7_TRUE = "$check7$=true";
        public const string CHECK8_TRUE = "$check8$=true";
        public const string CHECK9_TRUE = "$check9$=true";
        public const string RADIO1_1_TRUE = "$radio1_1$=true";
        public const string RADIO1_2_TRUE = "$radio1_2$=true";
        public const string INFO_FILE = "$info_save_file$=";
        public const string CHECK2_1_TRUE = "$check2_1$=true";
        public const string CHECK2_2_TRUE = "$check2_2$=true";
        public const string CHECK2_3_TRUE = "$check2_3$=true";
        public const string CHECK2_4_TRUE = "$check2_4$=true";
        public const string CHECK2_5_TRUE = "$check2_5$=true";
        public const string CHECK2_6_TRUE = "$check2_6$=true";
        public const string RADIO2_1_TRUE = "$radio2_1$=true";
        public const string RADIO2_2_TRUE = "$radio2_2$=true";
        public const string RADIO2_3_TRUE = "$radio2_3$=true";
        public const string RADIO2_4_TRUE = "$radio2_4$=true";
        public const string RADIO2_5_TRUE = "$radio2_5$=true";
        public const string RADIO2_6_TRUE = "$radio2_6$=true";
        public const string RADIO2_7_TRUE = "$radio2_7$=true";
        public const string RADIO2_8_TRUE = "$radio2_8$=true";
        public const string RADIO2_9_TRUE = "$radio2_9$=true";
        public const string RADIO2_10_TRUE = "$radio2_10$=true";
        public const string RADIO2_11_TRUE = "$radio2_11$=true";
        public const string RADIO2_12_TRUE = "$radio2_12$=true";
        public const string RADIO2_13_TRUE = "$radio2_13$=true";
        public const string RADIO2_14_TRUE = "$radio2_14$=true";
        public const string FULL_WIDTH_CHANGE_STR = "$full_width_chenge_string$=";
        public const string EASY_SEARCH_DIR = "$easy_search_dir$=";
        public const string DIR_INFO_ENCODE = "$dir_info_file_encode$=";
        public const string READ_FILE_ENCODE = "$read_file_encode$=";
        public const string SPECIFICATION_FILE_ENCODE = "$specification_file_encode$=";
        public const string OUT_ENCODE = "$out_encode$=";
        /// <summary>
        /// These upper-case keys use the same "$...$=" shape as the lower-case ones, and the case
        /// inside the dollar signs is part of the literal.
        /// </summary>
        public const string SEARCH_STR_COUNT = "$SEARCH_STR_COUNT$=";
        public const string OUT_SIDE_STRING = "$OUT_SIDE_STRING$=";
        public const string OUT_SIDE_CONDITONS = "$OUT_SIDE_CONDITONS$=";
        public const string DISP_COUNT = "$DISP_COUNT$=";
        public const string HISTORY_ONE_COUNT = "$HISTORY_ONE_COUNT$=";
        public const string HISTORY_ALL_COUNT = "$HISTORY_ALL_COUNT$=";
        /// <summary>
        /// This literal has no trailing "=", as with INTEGRATION_FILE_ENCODE, ADD_FILE_ENCODE,
        /// ADD_LIST and SELECT_LIST, so appending a value puts it directly after the closing "$".
        /// </summary>
        public const string COMPRESS_SETTING = "$COMPRESS_SETTING$";
        public const string SPECIFICATION_FILE = "$specification_file$=";
        public const string SPECIFICATION_FILE_LIST = "$specification_file_list$=";
        public const string CHECK6_1_TRUE = "$check6_1$=true";
        public const string CHECK6_2_TRUE = "$check6_2$=true";
        public const string INTEGRATION_SELECT_FILE = "$integration_select_file$=";
        public const string INTEGRATION_FILE_NAME = "$integration_file_name$=";
        public const string INTEGRATION_FILE_ENCODE = "$integration_file_encode$";
        public const string ADD_FILE_NAME = "$add_file_name$=";
        public const string ADD_FILE_ENCODE = "$add_file_encode$";
        public const string ADD_FILE_LIST = "$add_file_list$=";
        public const string RADIO7_1_TRUE = "$radio7_1$=true";
        public const string RADIO7_2_TRUE = "$radio7_2$=true";
        public const string RADIO7_3_TRUE = "$radio7_3$=true";
        public const string RADIO7_4_TRUE = "$radio7_4$=true";
        public const string RADIO7_5_TRUE = "$radio7_5$=true";
        public const string RADIO7_6_TRUE = "$radio7_6$=true";
        public const string RADIO7_7_TRUE = "$radio7_7$=true";
        public const string RADIO7_8_TRUE = "$radio7_8$=true";
        /// <summary>
        /// These two carry "false" rather than "true", so they equal a line only when that flag is
        /// false.
        /// </summary>
        public const string CHECK7_1_FALSE = "$check7_1$=false";
        public const string CHECK7_2_FALSE = "$check7_2$=false";
        public const string ADD_LIST = "$ADD_LIST$";
        public const string SELECT_LIST = "$SELECT_LIST$";
    }
}
