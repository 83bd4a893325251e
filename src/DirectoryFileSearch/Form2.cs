/*
 * Keeps the search settings window in step with a line-per-setting file under Form1.root_path, and
 * holds the editors for search targets, exclusions, merged and appended files, and compression.
 * The constructor fills the encoding combos and registers every check box and radio button in
 * conf_flags, then conf_load fills the controls from the file. Saving stays blocked by load_flg
 * until Form1 calls comp_setting_load. After that, each edit goes through change_flg_proc to
 * conf_save, which rewrites the whole file. Merge and append build a temporary file through
 * Form1's info-file writers and then copy it over the target. The compression controls mirror
 * their state onto Form1's controls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using SelbeZa;

namespace DirectoryFileSearch
{
    /// <summary>
    /// 設定ウィンドウ
    /// </summary>
    /// <remarks>
    /// 設定はForm1.root_pathの「DirectoryFileSearch.conf」に1行1設定で保存する（def.default_conf_encode）。
    /// 各行はConfStringのキーの直後に値を続ける。
    /// ・リストのキー（DIR_PATH、FILE_PATH、OUT_SIDE_STRING、SPECIFICATION_FILE_LIST、
    ///   INTEGRATION_SELECT_FILE、ADD_FILE_LIST）は1項目につき1行、キーを繰り返す。
    ///   パスとエンコード文字列（common_encode.encode_str_list）はdef.encode_set_str「&lt;」で区切る。
    ///   DIR_PATHは「パス&lt;True/False」（チェック状態）。
    /// ・COMPRESS_SETTINGはcommon_compress.get_setting_all()の1行ごとにキーを繰り返す（'='無し）。
    /// ・SPECIFICATION_FILEは指定ファイル内検索の種別（Search_Data.SpecificSearchKindの名前、無効はnon）。
    /// ・エンコードのキーはencode_str_listの文字列。
    /// キーの無い設定はコントロール名のキー「$コントロール名$=」で保存する（conf_flags、conf_texts）。
    /// </remarks>
    public partial class Form2 : Form
    {
        /// <summary>
        /// Main window. It is the dialog owner while this form is hidden, does the info-file and
        /// compression work, and receives the mirrored compression choices.
        /// </summary>
        private Form1 form1;

        /// <summary>
        /// 未表示フラグ（一度も表示されていない）
        /// </summary>
        internal bool init_flg = true;
        /// <summary>
        /// 最後に選択していたタブ
        /// </summary>
        internal int tab_index = 0;

        /// <summary>
        /// 設定ファイル名
        /// </summary>
        private const string conf_file_name = "DirectoryFileSearch.conf";
        /// <summary>
        /// 設定変更フラグ
        /// </summary>
        private bool change_flg = false;
        /// <summary>
        /// 読込中フラグ（comp_setting_loadが終わるまで保存しない）
        /// </summary>
        private bool load_flg = true;
        /// <summary>
        /// 読み込んだ圧縮・解凍の設定
        /// </summary>
        private List<string> comp_setting_list = new List<string>();
        /// <summary>
        /// チェックボックス・ラジオボタンとtrueの行（checkBox1～checkBox9はConfStringのフラグ、その他は「$コントロール名$=true」、falseは「=false」）
        /// </summary>
        private Dictionary<ButtonBase, string> conf_flags = new Dictionary<ButtonBase, string>();
        /// <summary>
        /// キーの無いテキストボックス（「$コントロール名$=値」）・リストボックス（空の値の行の後に1項目1行）
        /// </summary>
        private Control[] conf_texts;

        /// <summary>
        /// Order matters here. The combos must be filled before conf_load so that saved indexes are
        /// in range. textBox9 gets its preset before the load so a saved value can override it.
        /// conf_flags must be built before conf_load, because the control-name lines are matched
        /// against it.
        /// </summary>
        public Form2(Form1 form1)
        {
            InitializeComponent();

            this.form1 = form1;

            // エンコードはcommon_encode.encode_str_listの順
            common_encode.set_encode_str_for_comboBox(comboBox1);
            // Every combo gets the same list, so an index from get_encode_index means the same
            // encoding in each of them.
            common_encode.set_encode_str_for_comboBox(comboBox2);
            common_encode.set_encode_str_for_comboBox(comboBox3);
            common_encode.set_encode_str_for_comboBox(comboBox4);
            common_encode.set_encode_str_for_comboBox(comboBox5);
            common_encode.set_encode_str_for_comboBox(comboBox6);
            // Only comboBox8 passes an extra argument: the last index of encode_str_list.
            common_encode.set_encode_str_for_comboBox(comboBox8, common_encode.encode_str_list.Length - 1);

            // If the file has no FULL_WIDTH_CHANGE_STR line, this preset value stays and is
            // written out on the next save.
            textBox9.Text = common.hankaku_change_setting;

            // チェックボックス・ラジオボタンは全て変更時に保存する（圧縮・解凍の設定領域は後から作られるため含まない）
            conf_flags_add(this, new string[] { ConfString.CHECK1_TRUE, ConfString.CHECK2_TRUE, ConfString.CHECK3_TRUE, ConfString.CHECK4_TRUE,
                ConfString.CHECK5_TRUE, ConfString.CHECK6_TRUE, ConfString.CHECK7_TRUE, ConfString.CHECK8_TRUE, ConfString.CHECK9_TRUE });
            // The order of this array is the order in which their lines are saved. A text box
            // writes one line. A list box writes an empty-value line followed by one line per
            // item.
            conf_texts = new Control[] { textBox4, textBox5, textBox10, textBox12, textBox13, textBox19, textBox20, textBox23, listBox1, listBox3, listBox4 };

            // load_flg is still true here. The CheckedChanged handlers registered above do fire
            // while the file fills the controls, but conf_save returns at once.
            conf_load();
        }

        #region 設定ファイル
        private string get_conf_path()
        {
            // The file sits next to the application's root path, so each root has its own
            // settings.
            return Path.Combine(Form1.root_path, conf_file_name);
        }

        /// <summary>
        /// キーに一致する行の値を取得
        /// </summary>
        private bool conf_get(string line, string key, out string value)
        {
            // This is a plain prefix match. For example, key "$textBox4$=" on line
            // "$textBox4$=abc" gives "abc". If one key were a prefix of another, whichever is
            // tested first in conf_load would take the line. The '$' around control names stops
            // "$radioButton5$=" from matching "$radioButton50$=...".
            value = null;
            if (line.StartsWith(key))
            {
                value = line.Substring(key.Length);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 配下のチェックボックス・ラジオボタンをconf_flagsに登録し、変更時に保存する
        /// </summary>
        private void conf_flags_add(Control parent, string[] check_keys)
        {
            // The whole control tree is walked. Any control that is not a CheckBox or RadioButton
            // is treated as a container and searched recursively. Check boxes and radio buttons
            // are registered but not descended into.
            foreach (Control c in parent.Controls)
            {
                int no;
                // Every registered button also saves the file on change through setting_changed,
                // once load_flg is cleared.
                if (c is CheckBox)
                {
                    ((CheckBox)c).CheckedChanged += setting_changed;
                }
                else if (c is RadioButton)
                {
                    ((RadioButton)c).CheckedChanged += setting_changed;
                }
                else
                {
                    conf_flags_add(c, check_keys);
                    continue;
                }
                // This picks the stored line. "checkBox3" becomes "3", which is within the 9 keys,
                // so it gets check_keys[2]. "checkBox18" gives 18, above 9, so it gets
                // "$checkBox18$=true". "radioButton51" does not parse, so it gets
                // "$radioButton51$=true". Dictionary.Add throws if the same control is registered
                // twice.
                conf_flags.Add((ButtonBase)c, (int.TryParse(c.Name.Replace("checkBox", string.Empty), out no) && no <= check_keys.Length) ? check_keys[no - 1] : "$" + c.Name + "$=true");
            }
        }

        /// <summary>
        /// 「パス&lt;エンコード」の行からリスト項目を作成
        /// </summary>
        private ListViewItem conf_list_item(string value, bool size_flg)
        {
            // With no separator, the whole value is the path and the first entry of
            // encode_str_list is used.
            string path = value;
            string encode_str = common_encode.encode_str_list[0];
            // LastIndexOf splits at the last "<", so only text after the final separator is taken
            // as the encoding.
            int sep = value.LastIndexOf(def.encode_set_str);
            if (sep != -1)
            {
                path = value.Substring(0, sep);
                // The saved text is passed through get_encode_index and back into encode_str_list,
                // so the column always shows a string from that list.
                encode_str = common_encode.encode_str_list[common_encode.get_encode_index(value.Substring(sep + def.encode_set_str.Length))];
            }
            ListViewItem item = new ListViewItem(new string[] { path, encode_str });
            // Only the merge and append lists carry a third size column, taken from the file as it
            // is now; it is empty if the file is missing.
            if (size_flg)
            {
                item.SubItems.Add(get_size_str(path));
            }
            return item;
        }

        /// <summary>
        /// 設定ファイル読込
        /// </summary>
        private void conf_load()
        {
            string conf_path = get_conf_path();
            // With no file, the controls keep their designer defaults and the presets set in the
            // constructor.
            if (!File.Exists(conf_path))
            {
                return;
            }

            try
            {
                // Each line goes to the first key test it matches. Lines that match no ConfString
                // key fall through to the control-name keys, and lines that match nothing are
                // ignored. One try covers the whole loop, so a bad value stops reading the
                // remaining lines, but the lines already applied stay.
                foreach (string line in File.ReadAllLines(conf_path, def.default_conf_encode))
                {
                    string value;
                    if (conf_get(line, ConfString.DIR_PATH, out value))
                    {
                        // Example: "C:\a<False" adds "C:\a" unchecked. Any suffix other than
                        // exactly "False", such as "True", adds it checked. A line with no
                        // separator is always checked.
                        int sep = value.LastIndexOf(def.encode_set_str);
                        if (sep != -1)
                        {
                            checkedListBox1.Items.Add(value.Substring(0, sep), value.Substring(sep + def.encode_set_str.Length) != false.ToString());
                        }
                        else
                        {
                            checkedListBox1.Items.Add(value, true);
                        }
                    }
                    else if (conf_get(line, ConfString.FILE_PATH, out value))
                    {
                        listView1.Items.Add(conf_list_item(value, false));
                    }
                    else if (conf_get(line, ConfString.SEPARATOR, out value))
                    {
                        textBox1.Text = value;
                    }
                    else if (conf_get(line, ConfString.INFO_FILE, out value))
                    {
                        textBox2.Text = value;
                    }
                    else if (conf_get(line, ConfString.FULL_WIDTH_CHANGE_STR, out value))
                    {
                        textBox9.Text = value;
                    }
                    else if (conf_get(line, ConfString.DIR_INFO_ENCODE, out value))
                    {
                        // The file stores encoding names, and get_encode_index turns each one into
                        // a combo index.
                        comboBox1.SelectedIndex = common_encode.get_encode_index(value);
                    }
                    else if (conf_get(line, ConfString.READ_FILE_ENCODE, out value))
                    {
                        comboBox2.SelectedIndex = common_encode.get_encode_index(value);
                    }
                    else if (conf_get(line, ConfString.SPECIFICATION_FILE_ENCODE, out value))
                    {
                        comboBox4.SelectedIndex = common_encode.get_encode_index(value);
                    }
                    else if (conf_get(line, ConfString.OUT_ENCODE, out value))
                    {
                        comboBox6.SelectedIndex = common_encode.get_encode_index(value);
                    }
                    else if (conf_get(line, ConfString.SEARCH_STR_COUNT, out value))
                    {
                        // decimal.Parse and the NumericUpDown range both throw on bad or
                        // out-of-range text. The catch below then ends the load.
                        numericUpDown3.Value = decimal.Parse(value);
                    }
                    else if (conf_get(line, ConfString.OUT_SIDE_STRING, out value))
                    {
                        listBox2.Items.Add(value);
                    }
                    else if (conf_get(line, ConfString.DISP_COUNT, out value))
                    {
                        textBox15.Text = value;
                    }
                    else if (conf_get(line, ConfString.HISTORY_ONE_COUNT, out value))
                    {
                        numericUpDown2.Value = decimal.Parse(value);
                    }
                    else if (conf_get(line, ConfString.HISTORY_ALL_COUNT, out value))
                    {
                        numericUpDown1.Value = decimal.Parse(value);
                    }
                    else if (conf_get(line, ConfString.COMPRESS_SETTING, out value))
                    {
                        // These lines are only collected here. They are applied to the compression
                        // settings later, in comp_setting_load.
                        comp_setting_list.Add(value);
                    }
                    else if (conf_get(line, ConfString.SPECIFICATION_FILE_LIST, out value))
                    {
                        // The file-name patterns list also uses "pattern<encoding" but has no size
                        // column.
                        listView2.Items.Add(conf_list_item(value, false));
                    }
                    else if (conf_get(line, ConfString.SPECIFICATION_FILE, out value))
                    {
                        // 指定ファイル内検索の種別
                        checkBox1.Checked = (value != Form1.Search_Data.SpecificSearchKind.non.ToString());
                        if (value == Form1.Search_Data.SpecificSearchKind.Source.ToString())
                        {
                            radioButton51.Checked = true;
                        }
                        else if (value == Form1.Search_Data.SpecificSearchKind.Both.ToString())
                        {
                            radioButton52.Checked = true;
                        }
                        else
                        {
                            radioButton50.Checked = true;
                        }
                    }
                    else if (conf_get(line, ConfString.INTEGRATION_SELECT_FILE, out value))
                    {
                        // Merge and append entries are rebuilt with their current file size.
                        listView3.Items.Add(conf_list_item(value, true));
                    }
                    else if (conf_get(line, ConfString.INTEGRATION_FILE_NAME, out value))
                    {
                        textBox14.Text = value;
                    }
                    else if (conf_get(line, ConfString.INTEGRATION_FILE_ENCODE, out value))
                    {
                        comboBox5.SelectedIndex = common_encode.get_encode_index(value);
                    }
                    else if (conf_get(line, ConfString.ADD_FILE_NAME, out value))
                    {
                        textBox16.Text = value;
                    }
                    else if (conf_get(line, ConfString.ADD_FILE_ENCODE, out value))
                    {
                        comboBox8.SelectedIndex = common_encode.get_encode_index(value);
                    }
                    else if (conf_get(line, ConfString.ADD_FILE_LIST, out value))
                    {
                        listView4.Items.Add(conf_list_item(value, true));
                    }
                    else if (conf_get(line, "$comboBox3$=", out value))
                    {
                        // comboBox3 has its own name key because it is in neither conf_flags nor
                        // conf_texts.
                        comboBox3.SelectedIndex = common_encode.get_encode_index(value);
                    }
                    else
                    {
                        // コントロール名のキー
                        foreach (KeyValuePair<ButtonBase, string> conf_flag in conf_flags)
                        {
                            // The match key is the stored line with "=true" cut back to "=". For
                            // example, "$checkBox18$=" matches both "$checkBox18$=true" and
                            // "$checkBox18$=false". The control is checked only when the whole
                            // line equals the stored true line.
                            if (conf_get(line, conf_flag.Value.Replace("=true", "="), out value))
                            {
                                if (conf_flag.Key is CheckBox)
                                {
                                    ((CheckBox)conf_flag.Key).Checked = (line == conf_flag.Value);
                                }
                                else
                                {
                                    ((RadioButton)conf_flag.Key).Checked = (line == conf_flag.Value);
                                }
                            }
                        }
                        foreach (Control c in conf_texts)
                        {
                            if (conf_get(line, "$" + c.Name + "$=", out value))
                            {
                                // A text box takes the value as is. A list box is cleared by the
                                // empty-value line that conf_save writes first, which removes any
                                // designer items. Each following line then adds one item, in file
                                // order.
                                ListBox list = c as ListBox;
                                if (list == null)
                                {
                                    c.Text = value;
                                }
                                else if (value == string.Empty)
                                {
                                    list.Items.Clear();
                                }
                                else
                                {
                                    list.Items.Add(value);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only this message reports the failure. Controls already filled stay as loaded,
                // and saving still depends on comp_setting_load.
                MessageBox.Show("設定ファイル「" + conf_path + "」の読み込みに失敗しました。\n" + ex.Message, "設定読み込みエラー", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// 設定ファイル保存
        /// </summary>
        private void conf_save()
        {
            // 読込中は保存しない（読込途中の内容で上書きしないため）
            if (load_flg)
            {
                return;
            }

            string conf_path = get_conf_path();
            // Lines are built in a fixed order. conf_load does not depend on that order, except
            // that list items keep their order and a list box's empty line must come before its
            // items.
            List<string> lines = new List<string>();

            for (int i = 0; i < checkedListBox1.Items.Count; i++)
            {
                // bool.ToString gives "True" or "False". conf_load treats only "False" as
                // unchecked.
                lines.Add(ConfString.DIR_PATH + checkedListBox1.Items[i].ToString() + def.encode_set_str + checkedListBox1.GetItemChecked(i).ToString());
            }
            foreach (ListViewItem item in listView1.Items)
            {
                // The encoding text is read from the column given by def.file_list_columns.encode.
                lines.Add(ConfString.FILE_PATH + item.Text + def.encode_set_str + item.SubItems[(int)def.file_list_columns.encode].Text);
            }
            lines.Add(ConfString.SEPARATOR + textBox1.Text);
            lines.Add(ConfString.INFO_FILE + textBox2.Text);
            lines.Add(ConfString.FULL_WIDTH_CHANGE_STR + textBox9.Text);
            lines.Add(ConfString.DIR_INFO_ENCODE + comboBox1.Text);
            lines.Add(ConfString.READ_FILE_ENCODE + comboBox2.Text);
            lines.Add(ConfString.SPECIFICATION_FILE_ENCODE + comboBox4.Text);
            lines.Add(ConfString.OUT_ENCODE + comboBox6.Text);
            lines.Add(ConfString.SEARCH_STR_COUNT + numericUpDown3.Value.ToString());
            foreach (string str in listBox2.Items)
            {
                lines.Add(ConfString.OUT_SIDE_STRING + str);
            }
            lines.Add(ConfString.DISP_COUNT + textBox15.Text);
            lines.Add(ConfString.HISTORY_ONE_COUNT + numericUpDown2.Value.ToString());
            lines.Add(ConfString.HISTORY_ALL_COUNT + numericUpDown1.Value.ToString());

            // 圧縮・解凍の設定（取得できない場合は読み込んだ内容のまま）
            List<string> comp_list = common_compress.get_setting_all();
            // If the current compression settings cannot be fetched, the last list read or fetched
            // is written again, so those lines survive a save.
            if (comp_list != null)
            {
                comp_setting_list = comp_list;
            }
            foreach (string str in comp_setting_list)
            {
                lines.Add(ConfString.COMPRESS_SETTING + str);
            }

            // This saves the enum name, which the SPECIFICATION_FILE branch of conf_load compares
            // against the names of the same enum.
            lines.Add(ConfString.SPECIFICATION_FILE + get_specific_kind().ToString());
            foreach (ListViewItem item in listView2.Items)
            {
                lines.Add(ConfString.SPECIFICATION_FILE_LIST + item.Text + def.encode_set_str + item.SubItems[(int)def.file_Specified_columns.encode].Text);
            }
            foreach (ListViewItem item in listView3.Items)
            {
                lines.Add(ConfString.INTEGRATION_SELECT_FILE + item.Text + def.encode_set_str + item.SubItems[(int)def.file_Integration_columns.encode].Text);
            }
            lines.Add(ConfString.INTEGRATION_FILE_NAME + textBox14.Text);
            lines.Add(ConfString.INTEGRATION_FILE_ENCODE + comboBox5.Text);
            lines.Add(ConfString.ADD_FILE_NAME + textBox16.Text);
            lines.Add(ConfString.ADD_FILE_ENCODE + comboBox8.Text);
            foreach (ListViewItem item in listView4.Items)
            {
                // Column 1 is where integration_list_add and conf_list_item place the encoding
                // text.
                lines.Add(ConfString.ADD_FILE_LIST + item.Text + def.encode_set_str + item.SubItems[1].Text);
            }
            // comboBox3 saves its display text. On load it is mapped back to an index through
            // get_encode_index.
            lines.Add("$comboBox3$=" + comboBox3.Text);
            foreach (KeyValuePair<ButtonBase, string> conf_flag in conf_flags)
            {
                CheckBox check = conf_flag.Key as CheckBox;
                // A checked control writes its stored line. An unchecked one writes it with
                // "=true" replaced by "=false", for example "$radioButton50$=false". Both forms
                // match the same key on load.
                lines.Add(((check != null) ? check.Checked : ((RadioButton)conf_flag.Key).Checked) ? conf_flag.Value : conf_flag.Value.Replace("=true", "=false"));
            }
            foreach (Control c in conf_texts)
            {
                // リストボックスは空の値の行（読込時に既定の項目を消す）の後に1項目1行
                ListBox list = c as ListBox;
                // For list boxes this is the empty clearing line. Their items follow as separate
                // lines with the same key.
                lines.Add("$" + c.Name + "$=" + ((list == null) ? c.Text : string.Empty));
                if (list != null)
                {
                    foreach (string str in list.Items)
                    {
                        lines.Add("$" + c.Name + "$=" + str);
                    }
                }
            }

            try
            {
                File.WriteAllLines(conf_path, lines, def.default_conf_encode);
                // The flag is cleared only when the write succeeds. After a failure it stays set,
                // so the next hide or close tries again.
                change_flg = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show("設定ファイル「" + conf_path + "」の保存に失敗しました。\n" + ex.Message, "設定保存エラー", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// 指定ファイル内検索の種別（通常モード）
        /// </summary>
        private Form1.Search_Data.SpecificSearchKind get_specific_kind()
        {
            // When checkBox1 is off, the result is non, whatever the radio buttons show. Otherwise
            // radioButton51 gives Source, radioButton52 gives Both, and anything else gives
            // Normal.
            if (!checkBox1.Checked)
            {
                return Form1.Search_Data.SpecificSearchKind.non;
            }
            if (radioButton51.Checked)
            {
                return Form1.Search_Data.SpecificSearchKind.Source;
            }
            if (radioButton52.Checked)
            {
                return Form1.Search_Data.SpecificSearchKind.Both;
            }
            return Form1.Search_Data.SpecificSearchKind.Normal;
        }

        /// <summary>
        /// 圧縮・解凍の設定読込（common_compress.init_procの後にForm1から呼ばれる）
        /// </summary>
        internal void comp_setting_load()
        {
            // 保存されていない場合も空のリストで初期処理を終了させる（comboBox7もここで設定される）
            if (!common_compress.set_setting_all(comp_setting_list))
            {
                // Even when applying fails, the code below still ends loading, so saving is
                // enabled from this point on.
                MessageBox.Show("圧縮・解凍の設定の読み込みに失敗しました。\n" + common_compress.err_msg, "設定読み込みエラー", MessageBoxButtons.OK);
            }

            // Until this line runs, conf_save writes nothing and the compression handlers do not
            // mirror onto Form1. Clearing change_flg drops the changes made during loading, so
            // hiding the window does not save them.
            load_flg = false;
            change_flg = false;
        }

        /// <summary>
        /// 設定変更フラグ処理
        /// </summary>
        /// <param name="flg">変更あり</param>
        /// <param name="load_flg_arg">読込中（保存しない）</param>
        internal void change_flg_proc(bool flg, bool load_flg_arg)
        {
            // Passing flg false only clears the flag. Passing load_flg_arg true records the change
            // without writing, which leaves it to a later hide or close.
            change_flg = flg;

            // 変更はすぐに保存する
            if (change_flg && !load_flg_arg)
            {
                // Each change rewrites the whole file at once. During loading, conf_save returns
                // without writing.
                conf_save();
            }
        }

        private void setting_changed(object sender, EventArgs e)
        {
            change_flg_proc(true, false);
        }

        /// <summary>
        /// GetItemChecked still returns the old state inside ItemCheck. BeginInvoke needs a window
        /// handle, so before the form has one the change is only flagged. During loading nothing is
        /// recorded.
        /// </summary>
        private void checkedListBox1_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // ItemCheckは変更前に発生するため、変更後に保存する（未表示の場合は変更フラグのみ）
            if (!this.IsHandleCreated)
            {
                change_flg = true;
            }
            else if (!load_flg)
            {
                // The posted call runs after the item's state has changed, so the saved True/False
                // is the new state.
                this.BeginInvoke((MethodInvoker)(() => change_flg_proc(true, false)));
            }
        }
        #endregion

        #region フォーム
        private void Form2_Load(object sender, EventArgs e)
        {
            // Load fires on the first show only, so this flag stays false once the window has been
            // displayed.
            init_flg = false;
            // 初回表示前のタブ指定では選択変更イベントが発生しないため、ここで記録
            tab_index = tabControl1.SelectedIndex;
        }

        private void Form2_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Form1から再表示するため、閉じずに隠す
            if (e.CloseReason == CloseReason.UserClosing)
            {
                // Canceling and hiding keeps the form and its settings for the next show. The hide
                // raises VisibleChanged, which saves any pending change.
                e.Cancel = true;
                this.Hide();
            }
            else if (change_flg)
            {
                // For any other close reason, a pending change is written before the form goes
                // away.
                conf_save();
            }
        }

        private void Form2_VisibleChanged(object sender, EventArgs e)
        {
            // Every hide writes pending changes, including the one caused by a user close.
            if (!this.Visible && change_flg)
            {
                conf_save();
            }
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Keeps the last tab so it can be restored the next time the window is shown.
            tab_index = tabControl1.SelectedIndex;
        }

        /// <summary>
        /// ダイアログの親（非表示の場合はメインウインドウ）
        /// </summary>
        private IWin32Window get_owner()
        {
            // When this window is hidden, for example when a button handler is called from the
            // main window, dialogs are parented to Form1.
            if (this.Visible)
            {
                return this;
            }
            return form1;
        }
        #endregion

        #region 検索対象
        /// <summary>
        /// 検索対象ディレクトリ追加
        /// </summary>
        /// <param name="path">ディレクトリパス</param>
        /// <param name="msg">エラーメッセージ</param>
        /// <returns>追加結果</returns>
        internal bool add_dir(string path, ref string msg)
        {
            // Messages are appended with += so a caller can add several directories and show all
            // failures at once. Null, empty and missing paths are all rejected.
            if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
            {
                msg += "ディレクトリ「" + path + "」が存在しません。\n";
                return false;
            }
            foreach (object item in checkedListBox1.Items)
            {
                // Duplicates are detected with common_path.path_equals, not with plain string
                // equality.
                if (common_path.path_equals(item.ToString(), path))
                {
                    msg += "ディレクトリ「" + path + "」はすでに登録されています。\n";
                    return false;
                }
            }

            // New directories always start checked, and the file is saved at once.
            checkedListBox1.Items.Add(path, true);
            change_flg_proc(true, false);
            return true;
        }

        /// <summary>
        /// 検索対象ファイル追加
        /// </summary>
        /// <param name="path">ファイルパス</param>
        /// <param name="encode">エンコード（nullは自動判別）</param>
        /// <param name="msg">エラーメッセージ</param>
        /// <returns>追加結果</returns>
        internal bool add_file(string path, Encoding encode, ref string msg)
        {
            // A null encoding is stored as the text returned by get_encode_str(null).
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                msg += "ファイル「" + path + "」が存在しません。\n";
                return false;
            }
            foreach (ListViewItem item in listView1.Items)
            {
                if (common_path.path_equals(item.Text, path))
                {
                    msg += "ファイル「" + path + "」はすでに登録されています。\n";
                    return false;
                }
            }

            listView1.Items.Add(new ListViewItem(new string[] { path, common_encode.get_encode_str(encode) }));
            change_flg_proc(true, false);
            return true;
        }

        //検索対象ディレクトリ追加ボタン
        private void button1_Click(object sender, EventArgs e)
        {
            // A null result means the dialog was canceled, so nothing is added.
            string path = common_dialog.dir_reference(common_dialog.DIALOG_KIND.DEFAULT, string.Empty, Form1.root_path);
            if (path == null)
            {
                return;
            }
            string msg = string.Empty;
            if (!add_dir(path, ref msg))
            {
                MessageBox.Show(msg, "ディレクトリ指定追加エラー", MessageBoxButtons.OK);
            }
        }

        //検索対象ディレクトリ削除ボタン
        private void button2_Click(object sender, EventArgs e)
        {
            // Only the single selected entry is removed, and only then is the file saved.
            if (checkedListBox1.SelectedIndex != -1)
            {
                checkedListBox1.Items.RemoveAt(checkedListBox1.SelectedIndex);
                change_flg_proc(true, false);
            }
        }

        //検索対象ファイル追加ボタン
        private void button3_Click(object sender, EventArgs e)
        {
            // The encoding chosen in comboBox3 applies to every selected file. Files that fail are
            // skipped, the rest are added, and all failures are shown in one message.
            string[] files = file_select("検索対象のファイルを選択してください。", null);
            if (files == null)
            {
                return;
            }
            string msg = string.Empty;
            foreach (string file in files)
            {
                add_file(file, common_encode.get_encode(comboBox3.SelectedIndex), ref msg);
            }
            if (msg != string.Empty)
            {
                MessageBox.Show(msg, "ファイル指定追加エラー", MessageBoxButtons.OK);
            }
        }

        //検索対象ファイル削除ボタン
        private void button4_Click(object sender, EventArgs e)
        {
            list_remove(listView1);
        }

        //指定ファイル追加ボタン
        private void button5_Click(object sender, EventArgs e)
        {
            // The entry is a name or pattern, not checked for existence. Duplicates are compared
            // ordinally and ignoring case, so "A.TXT" counts as the same as "a.txt".
            if (textBox3.Text == string.Empty)
            {
                MessageBox.Show("ファイル指定を入力してください。", "ファイル指定追加エラー", MessageBoxButtons.OK);
                return;
            }
            foreach (ListViewItem item in listView2.Items)
            {
                if (string.Equals(item.Text, textBox3.Text, StringComparison.OrdinalIgnoreCase))
                {
                    MessageBox.Show("ファイル指定「" + textBox3.Text + "」はすでに登録されています。", "ファイル指定追加エラー", MessageBoxButtons.OK);
                    return;
                }
            }
            // The combo's display text is stored as the encoding column. It is normalized through
            // conf_list_item on the next load.
            listView2.Items.Add(new ListViewItem(new string[] { textBox3.Text, comboBox4.Text }));
            textBox3.Text = string.Empty;
            change_flg_proc(true, false);
        }

        //指定ファイル削除ボタン
        private void button6_Click(object sender, EventArgs e)
        {
            list_remove(listView2);
        }

        //ディレクトリ情報ファイル参照ボタン
        private void button24_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Title = "ディレクトリ情報ファイルを指定してください。";
            // An existing info file can be chosen without an overwrite question.
            sfd.OverwritePrompt = false;
            sfd.Filter = "テキストファイル (*.txt)|*.txt|すべてのファイル (*.*)|*.*";
            if (sfd.ShowDialog(this) == DialogResult.OK)
            {
                textBox2.Text = sfd.FileName;
            }
        }
        #endregion

        #region 除外
        //除外ディレクトリ追加ボタン
        private void button7_Click(object sender, EventArgs e)
        {
            // The exclusion and extension buttons share list_add and list_remove, so all of them
            // treat empty input, duplicates and saving the same way.
            list_add(listBox3, textBox6);
        }

        //除外ディレクトリ削除ボタン
        private void button8_Click(object sender, EventArgs e)
        {
            list_remove(listBox3);
        }

        //除外ファイル追加ボタン
        private void button9_Click(object sender, EventArgs e)
        {
            list_add(listBox4, textBox7);
        }

        //除外ファイル削除ボタン
        private void button10_Click(object sender, EventArgs e)
        {
            list_remove(listBox4);
        }

        //除外文字列追加ボタン
        private void button18_Click(object sender, EventArgs e)
        {
            list_add(listBox2, textBox8);
        }

        //除外文字列削除ボタン
        private void button19_Click(object sender, EventArgs e)
        {
            list_remove(listBox2);
        }

        //エディタ対象拡張子追加ボタン
        private void button20_Click(object sender, EventArgs e)
        {
            list_add(listBox1, textBox11);
        }

        //エディタ対象拡張子削除ボタン
        private void button21_Click(object sender, EventArgs e)
        {
            list_remove(listBox1);
        }

        /// <summary>
        /// テキストボックスの文字列をリストに追加（重複は追加しない）
        /// </summary>
        private void list_add(ListBox list, TextBox t_box)
        {
            // Empty input is ignored. Items.Contains compares the strings exactly, so "Abc" and
            // "abc" are both kept. The text box is cleared even when the entry is a duplicate, but
            // the file is saved only when an item was added.
            if (t_box.Text == string.Empty)
            {
                return;
            }
            if (!list.Items.Contains(t_box.Text))
            {
                list.Items.Add(t_box.Text);
                change_flg_proc(true, false);
            }
            t_box.Text = string.Empty;
        }

        private void list_remove(ListBox list)
        {
            if (list.SelectedIndex != -1)
            {
                // A ListBox removes only its single selected index. With nothing selected, nothing
                // is removed or saved.
                list.Items.RemoveAt(list.SelectedIndex);
                change_flg_proc(true, false);
            }
        }

        private void list_remove(ListView list)
        {
            // Every selected row is removed, and the settings are saved afterwards in all cases.
            foreach (ListViewItem item in list.SelectedItems)
            {
                list.Items.Remove(item);
            }
            change_flg_proc(true, false);
        }
        #endregion

        #region 表示
        //エディタ参照ボタン
        private void button22_Click(object sender, EventArgs e)
        {
            common_dialog.file_reference(textBox5, Form1.root_path, string.Empty, "実行ファイル (*.exe)|*.exe|すべてのファイル (*.*)|*.*", 1, true);
        }
        #endregion

        #region 統合ファイル
        /// <summary>
        /// ファイル選択（複数選択）
        /// </summary>
        /// <returns>選択ファイル（キャンセル時はnull）</returns>
        private string[] file_select(string title, string filter)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Title = title;
            ofd.Multiselect = true;
            // A null or empty filter falls back to all files.
            if (string.IsNullOrEmpty(filter))
            {
                filter = "すべてのファイル (*.*)|*.*";
            }
            ofd.Filter = filter;
            // Any result other than OK returns null, which callers treat as canceled.
            if (ofd.ShowDialog(get_owner()) != DialogResult.OK)
            {
                return null;
            }
            return ofd.FileNames;
        }

        private string get_size_str(string path)
        {
            if (File.Exists(path))
            {
                // The "#,0" format adds group separators, so 1234567 bytes shows as "1,234,567" in
                // a culture that uses commas.
                return new FileInfo(path).Length.ToString("#,0");
            }
            return string.Empty;
        }

        /// <summary>
        /// 統合・追加リストにファイルを追加（エンコードは自動判別）
        /// </summary>
        private void integration_list_add(ListView list)
        {
            // Every selected file gets the encoding text for null and its current size. The merged
            // or appended output later resolves the encoding per file.
            string[] files = file_select("ファイルを選択してください。", "テキストファイル (*.txt)|*.txt|すべてのファイル (*.*)|*.*");
            if (files == null)
            {
                return;
            }
            foreach (string file in files)
            {
                ListViewItem item = new ListViewItem(new string[] { file, common_encode.get_encode_str(null), get_size_str(file) });
                list.Items.Add(item);
            }
            // The list is saved even when it already held the same files.
            change_flg_proc(true, false);
        }

        //統合対象追加ボタン
        private void button12_Click(object sender, EventArgs e)
        {
            integration_list_add(listView3);
        }

        //統合対象削除ボタン
        private void button13_Click(object sender, EventArgs e)
        {
            list_remove(listView3);
        }

        //統合ファイル参照ボタン
        private void button14_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Title = "統合ファイルを指定してください。";
            sfd.Filter = "テキストファイル (*.txt)|*.txt|すべてのファイル (*.*)|*.*";
            if (sfd.ShowDialog(this) == DialogResult.OK)
            {
                textBox14.Text = sfd.FileName;
            }
        }

        //追加対象追加ボタン
        private void button16_Click(object sender, EventArgs e)
        {
            integration_list_add(listView4);
        }

        //追加対象削除ボタン
        private void button17_Click(object sender, EventArgs e)
        {
            list_remove(listView4);
        }

        //追加先ファイル参照ボタン
        private void button25_Click(object sender, EventArgs e)
        {
            common_dialog.file_reference(textBox16, Form1.root_path);
        }

        //統合ファイル作成ボタン
        private void button15_Click(object sender, EventArgs e)
        {
            string path = textBox14.Text;
            // The checks run in order: an empty list, then an empty target, then overwrite
            // confirmation. The first one that fails stops the process.
            if (listView3.Items.Count == 0)
            {
                MessageBox.Show("統合するファイルを追加してください。", "統合ファイル作成エラー", MessageBoxButtons.OK);
                return;
            }
            if (path == string.Empty)
            {
                MessageBox.Show("統合ファイルを指定してください。", "統合ファイル作成エラー", MessageBoxButtons.OK);
                return;
            }
            if (File.Exists(path))
            {
                if (DialogResult.Cancel == MessageBox.Show("ファイル「" + path + "」は既に存在します。上書きしますか？", "統合ファイル作成確認", MessageBoxButtons.OKCancel))
                {
                    return;
                }
            }

            // 自動判別の場合はデフォルトのエンコードで作成
            Encoding encode = common_encode.get_encode(comboBox5.SelectedIndex);
            // The combo's automatic choice gives no encoding for a new file, so
            // common_encode.default_encode is used.
            if (encode == null)
            {
                encode = common_encode.default_encode;
            }

            string err_msg = string.Empty;
            if (integration_write(path, encode, listView3, false, ref err_msg))
            {
                MessageBox.Show("統合ファイル「" + path + "」を作成しました。", "統合ファイル作成", MessageBoxButtons.OK);
            }
            else
            {
                MessageBox.Show("統合ファイル「" + path + "」の作成に失敗しました。\n" + err_msg, "統合ファイル作成エラー", MessageBoxButtons.OK);
            }
        }

        //既存ファイルへの追加ボタン
        private void button26_Click(object sender, EventArgs e)
        {
            string path = textBox16.Text;
            if (listView4.Items.Count == 0)
            {
                MessageBox.Show("追加するファイルを追加してください。", "ファイル追加エラー", MessageBoxButtons.OK);
                return;
            }
            // Appending needs an existing target. An empty text box also fails this check.
            if (!File.Exists(path))
            {
                MessageBox.Show("追加先ファイル「" + path + "」が存在しません。", "ファイル追加エラー", MessageBoxButtons.OK);
                return;
            }

            // 自動判別の場合は追加先ファイルのエンコードのまま
            Encoding encode = common_encode.get_encode(comboBox8.SelectedIndex);
            if (encode == null)
            {
                // With automatic selected, the encoding is taken from the target file through
                // get_file_encode_default.
                encode = common_encode.get_file_encode_default(path);
            }

            string err_msg = string.Empty;
            if (integration_write(path, encode, listView4, true, ref err_msg))
            {
                MessageBox.Show("ファイル「" + path + "」に追加しました。", "ファイル追加", MessageBoxButtons.OK);
            }
            else
            {
                MessageBox.Show("ファイル「" + path + "」への追加に失敗しました。\n" + err_msg, "ファイル追加エラー", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// リストのファイルを情報ファイル形式で書き出し
        /// </summary>
        /// <param name="path">出力ファイル</param>
        /// <param name="encode">出力エンコード</param>
        /// <param name="list">対象ファイルリスト</param>
        /// <param name="append_flg">既存ファイルへの追加</param>
        /// <param name="err_msg">エラーメッセージ</param>
        /// <returns>処理結果</returns>
        private bool integration_write(string path, Encoding encode, ListView list, bool append_flg, ref string err_msg)
        {
            // The output is always built in a temporary file and then copied over the target, so a
            // failed build leaves the target unchanged.
            string temp_path = string.Empty;
            bool cancel_flg = false;

            // 追加時は既存ファイルをテンポラリーに整えて（エンコード変換含む）コピー、新規時はテンポラリーパスのみ取得
            if (!form1.info_file_init(path, encode, ref temp_path, def.file_write_kind.integration_info, null, append_flg, append_flg, ref cancel_flg))
            {
                // A false result from info_file_init is reported as canceled only when it set
                // cancel_flg. Otherwise no message is added here.
                if (cancel_flg)
                {
                    err_msg += "キャンセルされたファイルです。\n";
                }
                return false;
            }

            try
            {
                // The return inside the try still runs the finally block, which removes any
                // temporary file.
                if (!common_file.parent_dir_make(temp_path))
                {
                    err_msg += "テンポラリーディレクトリ「" + temp_path + "」の生成に失敗しました。\n";
                    return false;
                }

                // In append mode the writer continues after the content info_file_init copied into
                // the temporary file. Otherwise it starts the temporary file fresh.
                using (StreamWriter writer = new StreamWriter(temp_path, append_flg, encode))
                {
                    foreach (ListViewItem item in list.Items)
                    {
                        string file_path = item.Text;
                        // Missing files are skipped with a message, and the rest of the list is
                        // still written.
                        if (!File.Exists(file_path))
                        {
                            err_msg += "ファイル「" + file_path + "」が存在しません。\n";
                            continue;
                        }
                        // エンコード（AUTOはnullでファイルから判別）
                        if (!form1.file_content_write(writer, file_path, common_encode.get_encode(common_encode.get_encode_index(item.SubItems[1].Text)),
                                def.file_write_kind.integration_info, string.Empty, string.Empty, file_path))
                        {
                            err_msg += "ファイル「" + file_path + "」の書き込みに失敗しました。\n";
                        }
                    }
                }

                // The copy runs after the writer is disposed, so all content is flushed. It
                // happens even when some entries failed.
                File.Copy(temp_path, path, true);
            }
            catch (Exception ex)
            {
                // Any exception ends the process with its message. Files already written exist
                // only in the temporary file, which finally deletes.
                err_msg += ex.Message + "\n";
                return false;
            }
            finally
            {
                if (File.Exists(temp_path))
                {
                    File.Delete(temp_path);
                }
            }

            // The result is true only when no message was added, so skipped or failed entries
            // report failure even though the target was written.
            return err_msg == string.Empty;
        }
        #endregion

        #region 圧縮・解凍
        /// <summary>
        /// 圧縮ボタン（メインウインドウの圧縮ボタンからも呼ばれる）
        /// </summary>
        public void button23_Click(object sender, EventArgs e)
        {
            // This is public so the main window can call it while this form is hidden. file_select
            // then uses Form1 as the dialog owner.
            string[] files = file_select("圧縮するファイルを選択してください。", null);
            if (files == null)
            {
                return;
            }

            // 圧縮ファイル名はダイアログで指定する
            string err_msg = string.Empty;
            if (!form1.comp_proc(null, new List<string>(files), string.Empty, true, ref err_msg))
            {
                MessageBox.Show("圧縮失敗\n" + err_msg, "圧縮結果", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// 解凍ボタン（メインウインドウの解凍ボタンからも呼ばれる）
        /// </summary>
        public void button11_Click(object sender, EventArgs e)
        {
            // The picker is filtered to the archive extensions from
            // common_compress.get_ext_filter(false).
            string[] files = file_select("解凍する圧縮ファイルを選択してください。", common_compress.get_ext_filter(false));
            if (files == null)
            {
                return;
            }

            // 解凍先はダイアログで指定する
            string err_msg = string.Empty;
            if (!form1.uncomp_proc(new List<string>(files), string.Empty, null, true, ref err_msg))
            {
                MessageBox.Show("解凍失敗\n" + err_msg, "解凍結果", MessageBoxButtons.OK);
            }
        }

        // 圧縮形式・解凍先・パスワードの使用はメインウインドウにも反映する（読込中はForm1がメインウインドウに反映する）
        private void comboBox7_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Mirroring is held back during loading. The change is always passed to
            // change_flg_proc, which writes nothing while loading.
            if (!load_flg)
            {
                form1.comboBox1.SelectedItem = comboBox7.SelectedItem;
            }
            change_flg_proc(true, false);
        }

        private void radioButton17_CheckedChanged(object sender, EventArgs e)
        {
            if (!load_flg)
            {
                // This handler and the next one only mirror state onto Form1. They do not call
                // change_flg_proc.
                form1.radioButton4.Checked = radioButton17.Checked;
            }
        }

        private void radioButton18_CheckedChanged(object sender, EventArgs e)
        {
            if (!load_flg)
            {
                form1.radioButton5.Checked = radioButton18.Checked;
            }
        }

        private void checkBox18_CheckedChanged(object sender, EventArgs e)
        {
            // The password flag in common_compress follows the box even during loading. Only the
            // copy onto Form1's checkBox11 waits for load_flg.
            common_compress.comp_password_flg = checkBox18.Checked;
            if (!load_flg)
            {
                form1.checkBox11.Checked = checkBox18.Checked;
            }
        }

        private void checkBox19_CheckedChanged(object sender, EventArgs e)
        {
            // Same as checkBox18, but for the decompression password, mirrored onto Form1's
            // checkBox10.
            common_compress.uncomp_password_flg = checkBox19.Checked;
            if (!load_flg)
            {
                form1.checkBox10.Checked = checkBox19.Checked;
            }
        }

        //初回表示フォルダ参照ボタン
        private void button27_Click(object sender, EventArgs e)
        {
            // textBox10 is in conf_texts, so the chosen folder is saved as its "$textBox10$="
            // line.
            common_dialog.dir_reference_to_TextBox(textBox10, Form1.root_path);
        }
        #endregion
    }
}
