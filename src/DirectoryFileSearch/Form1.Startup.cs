/*
 * Holds the main window's state and runs its startup, shutdown and search-parameter assembly. The
 * constructor creates the queue and helper objects, builds Form2/Form3, hooks the SelbeZa helpers
 * (undo, drive, compress) to this form's callbacks, copies settings from Form2 onto the main
 * controls and postpones argument handling to Load. Load starts compress/decompress mode with the
 * arguments, clears init_flg and then runs the work queued during initialisation. FormClosing
 * stops both file watchers and deletes the paths registered in proc_end_delete_path. For a search,
 * Search_Exec_Param_Update fills the parameter object from Form2 through Search_Data_Set and then
 * splits the find string.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using SelbeZa;

namespace DirectoryFileSearch
{
    public partial class Form1 : Form
    {
        #region 状態
        private bool compress_mode = false;                 // 圧縮・解凍モード中
        private bool compress_mode_first_disp = true;       // 圧縮・解凍モード初回表示
        private Comp_Result comp_res = null;                // 圧縮・解凍結果
        private Comp_Que_Data comp_que_data;                // 圧縮・解凍キュー
        private bool comp_reserve_que = false;
        private bool comp_reserve_main = false;
        private bool comp_end_process_end_flg = false;      // コマンドライン実行時、終了でツールを閉じる
        private List<Process_Watch> proc_watch_list;        // 実行プロセス監視
        /// <summary>
        /// Paths registered here are deleted in Form1_FormClosing if they still exist as a file or
        /// directory, then the list is emptied.
        /// </summary>
        private List<string> proc_end_delete_path;          // 終了時削除

        /// <summary>
        /// Recomputed in the constructor and again on every Search_Data_Set call, so a path edited
        /// in Form2 takes effect at the next search.
        /// </summary>
        private string dir_info_path = string.Empty;        // ディレクトリ情報ファイル
        private bool dir_info_flg = false;
        private bool under_generation = false;              // ディレクトリ情報ファイル生成中
        private bool use_dir_info_file = false;             // ディレクトリ情報ファイル使用中
        private string title_name = string.Empty;

        private string expand_tree_path = string.Empty;
        private string expand_disp_file = string.Empty;
        private bool expand_focus_flg = false;
        private TreeNode next_expand_node = null;
        private string now_comp_disp_path = string.Empty;
        private bool tree_forcus_flg = false;
        private bool list_forcus_flg = false;
        private bool watcher_reflect_flg = false;           // 監視の反映中
        private TreeNode context_node = null;
        private common_ListView.ListViewItemComparer listViewItemSorter = null;
        private FileSystemWatcher dir_watcher = null;
        private FileSystemWatcher parent_watcher = null;
        private Bitmap dir_icon_bitmap = null;
        private int disp_wait_count = 0;
        private int min_count = 0;

        /// <summary>
        /// Splitter-drag state: mouse and label positions saved when a drag begins, and the tree
        /// size to compare against on the next resize.
        /// </summary>
        private bool size_change_draging = false;
        private Point mouse_point_size_change;
        private Point label_point_size_change;
        private Size before_tree_size;
        private bool tree_manual_size_change = false;
        private bool tree_auto_size_change = false;
        /// <summary>
        /// Set in the constructor after InitializeComponent, so they hold the auto-scaled widths
        /// that later width changes are measured against.
        /// </summary>
        private int init_form_width;
        private int init_tree_width;

        /// <summary>
        /// Result-list colours, assigned in the constructor: red for delete, light yellow for undo,
        /// blue for tracking.
        /// </summary>
        private Color delete_color;
        private Color undo_color;
        private Color tracking_color;

        /// <summary>
        /// Its button1 is wired in the constructor to cancel backgroundWorker1, the
        /// directory-information file generation.
        /// </summary>
        private SelbeZa.Form_Progress FormProcressObj;
        #endregion

        /// <summary>
        /// One entry for display together with progress min/max/value; size -1 and time
        /// DateTime.MinValue stay as defaults when the entry does not set them.
        /// </summary>
        private class result
        {
            public def.disp_kind kind;
            public string path = string.Empty;
            public string bikou = string.Empty;
            public long size = -1;
            public DateTime time = DateTime.MinValue;
            public int progress_min;
            public int progress_max;
            public int progress_value;
        }

        #region 起動・終了
        public Form1(string[] args)
        {
            InitializeComponent();
            // 検索文字列の右クリックで contextMenuStrip3 を出す（Mono の TextBox は独自の ContextMenu を持ち、そちらを先に出すため外す）
            textBox1.ContextMenu = null;
            // ツリーのイメージリストはハンドルを先に作り、追加したアイコンをその場で取り込ませる
            // （common_tree は追加後にアイコンを破棄するため。Windows ではツリー表示時に作られる）
            IntPtr image_handle = imageList2.Handle;

            // プログラムルート（末尾の区切りなし）
            root_path = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
            // The assembly name is used both for the temp folder under the system temp path and
            // for the default information file name.
            title_name = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
            temporary_dir = Path.Combine(Path.GetTempPath(), title_name);

            // エディタパラメータ（editor_param_orderの順）
            editor_param_str = new string[] { "$NUM$", "$LINE_NUM$", "$DIGIT_NUM$", "$FILE$" };

            // 結果リストの色
            delete_color = Color.Red;
            undo_color = Color.LightYellow;
            tracking_color = Color.Blue;

            // The queue and process lists are created before the SelbeZa helpers are initialised,
            // because those helpers get callbacks such as comp_que_add that use them.
            search_param = new Search_Exec_Param();
            comp_que_data = new Comp_Que_Data();
            proc_watch_list = new List<Process_Watch>();
            proc_end_delete_path = new List<string>();

            // Form2 must exist before get_dir_info_path, which reads Form2Obj.textBox2, and before
            // common_compress.init_proc, which is given Form2's panels and combo box.
            Form2Obj = new Form2(this);
            Form3Obj = new Form3(this);
            FormProcressObj = new SelbeZa.Form_Progress();
            // 情報ファイル生成のキャンセル
            FormProcressObj.button1.Click += (sender, e) => backgroundWorker1.CancelAsync();

            // The information file path is resolved once here, after Form2 exists.
            dir_info_path = get_dir_info_path();

            // SelbeZaの初期化
            // undo・redoの表示：選択を外してから移る（選択中のノードが消されると別のノードが選ばれ、表示先がそこに変わるため）
            common_undo.init_proc(comp_uncomp_exec, comp_que_add, comp_del_proc, path =>
            {
                treeView1.SelectedNode = null;
                specified_path_disp(path, false);
            }, SetCompStateLabel);
            // Drive changes report back through tree_list_update_callback and update the same
            // status label as undo.
            common_drive.init_proc(tree_list_update_callback, SetCompStateLabel);
            common_compress.init_proc(new common_compress.Init_Data
            {
                ext_checkBox_area = Form2Obj.panel1,
                setting_area = Form2Obj.panel2,
                toolTip = Form2Obj.toolTip1,
                callback = comp_setting_change,
                comp_ext_area = Form2Obj.comboBox7,
                state_label = label2,
                progress_bar = toolStripProgressBar2.ProgressBar,
            });
            // Compression settings are loaded only after common_compress has received Form2's
            // setting areas to fill.
            Form2Obj.comp_setting_load();

            // 設定画面の設定をメインウインドウに反映
            checkBox2.Checked = Form2Obj.checkBox9.Checked;
            checkBox4.Checked = Form2Obj.checkBox8.Checked;
            checkBox7.Checked = Form2Obj.checkBox7.Checked;
            checkBox10.Checked = Form2Obj.checkBox19.Checked;
            checkBox11.Checked = Form2Obj.checkBox18.Checked;
            radioButton4.Checked = Form2Obj.radioButton17.Checked;
            radioButton5.Checked = Form2Obj.radioButton18.Checked;
            // Copies Form2's extension combo into comboBox1 and selects the same text.
            common_form.combo_copy(Form2Obj.comboBox7, comboBox1, Form2Obj.comboBox7.Text);

            // ツリー幅の初期値（フォームの自動スケーリングが済んでから取得し、以後の幅変更に追従させる）
            init_form_width = this.Width;
            init_tree_width = treeView1.Width;
            // 一覧・区切りを自動スケーリング後のツリーに合わせて配置し直す（before_tree_size もここで記録される）
            before_tree_size = Size.Empty;
            // Called directly with null arguments so that the initial layout is computed once
            // before the SizeChanged handler is attached.
            treeView1_SizeChanged(null, null);
            this.SizeChanged += new System.EventHandler(this.Form1_SizeChanged);

            // The lambda captures args, so the command-line arguments reach Form1_Load when the
            // form is first loaded.
            this.Load += (sender, e) => Form1_Load(args);
            this.FormClosing += Form1_FormClosing;
        }

        private void Form1_Load(string[] args)
        {
            // 引数ありの場合は、コマンドライン実行（処理が終わったら終了）
            comp_end_process_end_flg = (args != null && args.Length > 0);
            // The command-line close flag is set before compress mode starts. For example, one
            // argument sets it to true, while null or an empty array sets it to false.
            compress_mode_start(args);

            // init_flg is cleared before the queue runs, so items queued during initialisation are
            // executed here rather than left waiting.
            init_flg = false;
            // 初期化中に積まれたキューの実行
            comp_que_exec();
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // 監視の終了
            watcher_end(ref dir_watcher);
            // Both watchers are stopped before the temporary paths are deleted.
            watcher_end(ref parent_watcher);

            // 終了時削除
            foreach (string path in proc_end_delete_path)
            {
                // A registered path may already be gone, so it is checked both as a file and as a
                // directory.
                if (File.Exists(path) || Directory.Exists(path))
                {
                    common_file.delete_proc(path, false, false, false, false, false, false);
                }
            }
            proc_end_delete_path.Clear();
        }

        /// <summary>
        /// ディレクトリ情報ファイルのパス（設定なしの場合はプログラムルート）
        /// </summary>
        private string get_dir_info_path()
        {
            // Null or empty falls back to the program root. For example, with root_path "C:\Tools"
            // and title_name "App", the result is "C:\Tools\App.info".
            if (!string.IsNullOrEmpty(Form2Obj.textBox2.Text))
            {
                return Form2Obj.textBox2.Text;
            }
            return Path.Combine(root_path, title_name + ".info");
        }
        #endregion

        #region 検索条件
        /// <summary>
        /// 検索中のボタン制御
        /// </summary>
        private void button_control(bool enable)
        {
            // Only button1 is toggled.
            button1.Enabled = enable;
        }

        /// <summary>
        /// 検索の区切り文字
        /// </summary>
        private char[] get_sep_char()
        {
            // An empty setting falls back to two separators: the half-width space and the
            // full-width ideographic space.
            string sep = Form2Obj.textBox1.Text;
            if (sep == string.Empty)
            {
                sep = " 　";
            }
            return sep.ToCharArray();
        }

        /// <summary>
        /// 指定ファイル内検索の種別（設定画面）
        /// </summary>
        private Search_Data.SpecificSearchKind get_specific_kind(bool comp_mode)
        {
            // specific_search_select_Clickと同じ条件で、圧縮・解凍モード用の設定を使用
            if (comp_mode && Form2Obj.radioButton40.Checked)
            {
                if (!Form2Obj.checkBox36.Checked)
                    return Search_Data.SpecificSearchKind.non;
                if (Form2Obj.radioButton49.Checked)
                    return Search_Data.SpecificSearchKind.Source;
                if (Form2Obj.radioButton53.Checked)
                    return Search_Data.SpecificSearchKind.Both;
                return Search_Data.SpecificSearchKind.Normal;
            }
            else
            {
                if (!Form2Obj.checkBox1.Checked)
                    return Search_Data.SpecificSearchKind.non;
                if (Form2Obj.radioButton51.Checked)
                    return Search_Data.SpecificSearchKind.Source;
                if (Form2Obj.radioButton52.Checked)
                    return Search_Data.SpecificSearchKind.Both;
                return Search_Data.SpecificSearchKind.Normal;
            }
        }

        /// <summary>
        /// 設定画面の検索対象・条件を検索データに設定
        /// </summary>
        private bool Search_Data_Set(Search_Data para, Search_Data.SpecificSearchKind kind, bool in_arc_search, bool in_arc_spec_search)
        {
            // Any exception while reading Form2 returns false, and para may be left partly filled.
            try
            {
                dir_info_path = get_dir_info_path();

                // ディレクトリ指定（チェックあり）
                foreach (object item in Form2Obj.checkedListBox1.CheckedItems)
                {
                    para.dir_search.Add(item.ToString());
                }
                // ファイル指定（パス、エンコード）
                foreach (ListViewItem item in Form2Obj.listView1.Items)
                {
                    // Items are cloned, so later edits in Form2's list do not change the items
                    // held by the search parameters.
                    para.file_search.Add((ListViewItem)item.Clone());
                }
                // 指定ファイル（ワイルドカード、エンコード）
                if (kind == Search_Data.SpecificSearchKind.Normal || kind == Search_Data.SpecificSearchKind.Both)
                {
                    foreach (ListViewItem item in Form2Obj.listView2.Items)
                    {
                        para.specified_file_items.Add((ListViewItem)item.Clone());
                    }
                }
                if (kind == Search_Data.SpecificSearchKind.Source || kind == Search_Data.SpecificSearchKind.Both)
                {
                    foreach (string ext in def.source_extension)
                    {
                        // Each built-in extension becomes a two-column item (pattern, encoding
                        // name) with automatic encoding, matching the layout of listView2's items.
                        para.specified_file_items.Add(new ListViewItem(new string[] { ext, common_encode.encode_str_list[(int)common_encode.encode_index.auto] }));
                    }
                }
                // 除外
                foreach (object item in Form2Obj.listBox3.Items)
                {
                    para.out_dir.Add(item.ToString());
                }
                foreach (object item in Form2Obj.listBox4.Items)
                {
                    para.out_file.Add(item.ToString());
                }
                para.out_side_str.AddRange(common_form.listBox_list_get(Form2Obj.listBox2));

                para.info_encode = common_encode.get_encode(Form2Obj.comboBox1.SelectedIndex);
                para.easy_file_encode = common_encode.get_encode(Form2Obj.comboBox2.SelectedIndex);
                para.separator_char = get_sep_char();
                para.spec_kind = kind;
                para.in_arc_search = in_arc_search;
                para.in_arc_spec_search = in_arc_spec_search;
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 検索実行パラメータの更新（検索文字列の分割・簡易検索対象）
        /// </summary>
        private bool Search_Exec_Param_Update(Search_Exec_Param para, string find, List<string> search_list, List<string> search_list_list_follow, bool recursive_only, Search_Data.SpecificSearchKind kind, bool in_arc_search, bool in_arc_spec_search)
        {
            // para is passed as its Search_Data, so the Form2 targets, exclusions and encodings
            // are filled first; a failure there stops before any splitting.
            if (!Search_Data_Set(para, kind, in_arc_search, in_arc_spec_search))
            {
                return false;
            }

            para.easy_dir_search.AddRange(search_list);
            para.easy_file_search.AddRange(search_list_list_follow);
            // recursive_only is stored as easy_only, next to the caller-supplied directory and
            // file lists.
            para.easy_only = recursive_only;

            para.find_str = find;
            // The start time is stamped here, when the parameters are built.
            para.start_time = DateTime.Now;
            para.divide_flg = checkBox4.Checked;
            // 分割結果はクリアしないため、ここでクリア
            para.find_divide_str.Clear();
            para.or_find_divide_str.Clear();
            para.out_find_divide_str.Clear();
            // The three divide lists are filled from find with the separators just set by
            // Search_Data_Set, and the overall result is the split's success.
            return find_string_divide_proc(find, para.find_divide_str, para.or_find_divide_str, para.out_find_divide_str, para.separator_char, false);
        }
        #endregion
    }
}
