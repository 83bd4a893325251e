namespace DirectoryFileSearch
{
    partial class Form1
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        // Dispose(bool) は Form1.CompressModeEvents.cs に定義

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.button5 = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.button6 = new System.Windows.Forms.Button();
            this.button7 = new System.Windows.Forms.Button();
            this.button13 = new System.Windows.Forms.Button();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.checkBox3 = new System.Windows.Forms.CheckBox();
            this.checkBox6 = new System.Windows.Forms.CheckBox();
            this.checkBox8 = new System.Windows.Forms.CheckBox();
            this.checkBox9 = new System.Windows.Forms.CheckBox();
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.checkBox4 = new System.Windows.Forms.CheckBox();
            this.checkBox7 = new System.Windows.Forms.CheckBox();
            this.checkBox5 = new System.Windows.Forms.CheckBox();
            this.button3 = new System.Windows.Forms.Button();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.radioButton3 = new System.Windows.Forms.RadioButton();
            this.groupBox10 = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.button8 = new System.Windows.Forms.Button();
            this.button14 = new System.Windows.Forms.Button();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.button9 = new System.Windows.Forms.Button();
            this.button10 = new System.Windows.Forms.Button();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.checkBox11 = new System.Windows.Forms.CheckBox();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this.button11 = new System.Windows.Forms.Button();
            this.button12 = new System.Windows.Forms.Button();
            this.radioButton4 = new System.Windows.Forms.RadioButton();
            this.radioButton5 = new System.Windows.Forms.RadioButton();
            this.checkBox10 = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.size_label = new System.Windows.Forms.Label();
            this.listView2 = new System.Windows.Forms.ListView();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar2 = new System.Windows.Forms.ToolStripProgressBar();
            this.toolStripStatusLabel3 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel4 = new System.Windows.Forms.ToolStripStatusLabel();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.HitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.HitAllCopyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.HitFileNameCopyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.HitDirNameCopyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.HitExecToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.HitDirDispToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.HitDeleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.HitCompressToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.HitCompThisToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.HitCompFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.HitUnCompThisToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.HitUnCompDirToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.BikoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.BikoAllStrCopyToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.BikoFileNameCopyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.BikoDirDispToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.BikoCompressToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.BikoCompThisToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.BikoCompFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.BikoUnCompThisToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.BikoUnCompDirToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.OutPutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CompModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip3 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.undo_MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.cut_MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copy_MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.paste_MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.delete_MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.allSelectMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.searchStrChangeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.searchStrBackMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.searchStrHistoryMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.setteiMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.speciticFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nomalFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sourceFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bothFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip4 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.CompModeCompHereToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CompModeCompFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CompModeUnCompHereToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CompModeUnCompFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorComp = new System.Windows.Forms.ToolStripSeparator();
            this.CompModeAutoExecToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CompModeExecuteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CompModeDeleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CompModeNameChangeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CompModeSearchAddToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorFile = new System.Windows.Forms.ToolStripSeparator();
            this.CompModeCopyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CompModeCutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CompModePasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorCopy = new System.Windows.Forms.ToolStripSeparator();
            this.CompModeNewDirToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CompModeNewFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorNew = new System.Windows.Forms.ToolStripSeparator();
            this.CompModeUndoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CompModeRedoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CompModeFormatToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CompModeEjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CompModeSafeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CompModeMountToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CompModePropertyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorMedia = new System.Windows.Forms.ToolStripSeparator();
            this.CompModeSearchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.imageList2 = new System.Windows.Forms.ImageList(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorker2 = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorker3 = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorker4 = new System.ComponentModel.BackgroundWorker();
            this.groupBox5.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.groupBox10.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox8.SuspendLayout();
            this.groupBox9.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.contextMenuStrip3.SuspendLayout();
            this.contextMenuStrip4.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(60, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "検索文字列";
            // 
            // textBox1
            // 
            this.textBox1.AllowDrop = true;
            this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox1.ContextMenuStrip = this.contextMenuStrip3;
            this.textBox1.Location = new System.Drawing.Point(84, 12);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(476, 19);
            this.textBox1.TabIndex = 1;
            this.textBox1.DragDrop += new System.Windows.Forms.DragEventHandler(this.textBox1_DragDrop);
            this.textBox1.DragEnter += new System.Windows.Forms.DragEventHandler(this.textBox1_DragEnter);
            this.textBox1.DragOver += new System.Windows.Forms.DragEventHandler(this.textBox1_DragOver);
            this.textBox1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox1_KeyDown);
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.Location = new System.Drawing.Point(566, 10);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 2;
            this.button1.Text = "検索";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button5
            // 
            this.button5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button5.Enabled = false;
            this.button5.Location = new System.Drawing.Point(647, 10);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(75, 23);
            this.button5.TabIndex = 3;
            this.button5.Text = "キャンセル";
            this.button5.UseVisualStyleBackColor = true;
            this.button5.Click += new System.EventHandler(this.button5_Click);
            // 
            // button4
            // 
            this.button4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button4.Location = new System.Drawing.Point(728, 10);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(75, 23);
            this.button4.TabIndex = 4;
            this.button4.Text = "履歴";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // button2
            // 
            this.button2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button2.Location = new System.Drawing.Point(809, 10);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(79, 23);
            this.button2.TabIndex = 5;
            this.button2.Text = "設定";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 44);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(72, 12);
            this.label3.TabIndex = 6;
            this.label3.Text = "検索フォルダ";
            // 
            // textBox2
            // 
            this.textBox2.AllowDrop = true;
            this.textBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox2.Location = new System.Drawing.Point(84, 41);
            this.textBox2.Name = "textBox2";
            this.textBox2.Size = new System.Drawing.Size(476, 19);
            this.textBox2.TabIndex = 7;
            this.textBox2.TextChanged += new System.EventHandler(this.textBox2_TextChanged);
            this.textBox2.DragDrop += new System.Windows.Forms.DragEventHandler(this.textBox2_DragDrop);
            this.textBox2.DragEnter += new System.Windows.Forms.DragEventHandler(this.textBox2_DragEnter);
            this.textBox2.DragOver += new System.Windows.Forms.DragEventHandler(this.textBox2_DragOver);
            // 
            // button6
            // 
            this.button6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button6.Location = new System.Drawing.Point(566, 39);
            this.button6.Name = "button6";
            this.button6.Size = new System.Drawing.Size(75, 23);
            this.button6.TabIndex = 8;
            this.button6.Text = "参照...";
            this.button6.UseVisualStyleBackColor = true;
            this.button6.Click += new System.EventHandler(this.button6_Click);
            // 
            // button7
            // 
            this.button7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button7.Location = new System.Drawing.Point(647, 39);
            this.button7.Name = "button7";
            this.button7.Size = new System.Drawing.Size(75, 23);
            this.button7.TabIndex = 9;
            this.button7.Text = "設定に追加";
            this.button7.UseVisualStyleBackColor = true;
            this.button7.Click += new System.EventHandler(this.button7_Click);
            // 
            // button13
            // 
            this.button13.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button13.Location = new System.Drawing.Point(728, 39);
            this.button13.Name = "button13";
            this.button13.Size = new System.Drawing.Size(160, 23);
            this.button13.TabIndex = 10;
            this.button13.Text = "圧縮・解凍モード";
            this.button13.UseVisualStyleBackColor = true;
            this.button13.Click += new System.EventHandler(this.button13_Click);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.checkBox3);
            this.groupBox5.Controls.Add(this.checkBox6);
            this.groupBox5.Controls.Add(this.checkBox8);
            this.groupBox5.Controls.Add(this.checkBox9);
            this.groupBox5.Controls.Add(this.checkBox2);
            this.groupBox5.Controls.Add(this.checkBox4);
            this.groupBox5.Controls.Add(this.checkBox7);
            this.groupBox5.Controls.Add(this.checkBox5);
            this.groupBox5.Controls.Add(this.button3);
            this.groupBox5.Controls.Add(this.groupBox7);
            this.groupBox5.Location = new System.Drawing.Point(12, 68);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(560, 112);
            this.groupBox5.TabIndex = 11;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "検索条件";
            // 
            // checkBox3
            // 
            this.checkBox3.AutoSize = true;
            this.checkBox3.Checked = true;
            this.checkBox3.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox3.Location = new System.Drawing.Point(12, 18);
            this.checkBox3.Name = "checkBox3";
            this.checkBox3.Size = new System.Drawing.Size(76, 16);
            this.checkBox3.TabIndex = 0;
            this.checkBox3.Text = "ファイル名";
            this.checkBox3.UseVisualStyleBackColor = true;
            this.checkBox3.CheckedChanged += new System.EventHandler(this.checkBox3_CheckedChanged);
            // 
            // checkBox6
            // 
            this.checkBox6.AutoSize = true;
            this.checkBox6.Location = new System.Drawing.Point(12, 40);
            this.checkBox6.Name = "checkBox6";
            this.checkBox6.Size = new System.Drawing.Size(76, 16);
            this.checkBox6.TabIndex = 1;
            this.checkBox6.Text = "フォルダ名";
            this.checkBox6.UseVisualStyleBackColor = true;
            this.checkBox6.CheckedChanged += new System.EventHandler(this.checkBox6_CheckedChanged);
            // 
            // checkBox8
            // 
            this.checkBox8.AutoSize = true;
            this.checkBox8.Location = new System.Drawing.Point(12, 62);
            this.checkBox8.Name = "checkBox8";
            this.checkBox8.Size = new System.Drawing.Size(136, 16);
            this.checkBox8.TabIndex = 2;
            this.checkBox8.Text = "フォルダ配下のみ検索";
            this.checkBox8.UseVisualStyleBackColor = true;
            this.checkBox8.CheckedChanged += new System.EventHandler(this.checkBox8_CheckedChanged);
            // 
            // checkBox9
            // 
            this.checkBox9.AutoSize = true;
            this.checkBox9.Location = new System.Drawing.Point(12, 84);
            this.checkBox9.Name = "checkBox9";
            this.checkBox9.Size = new System.Drawing.Size(160, 16);
            this.checkBox9.TabIndex = 3;
            this.checkBox9.Text = "フォルダを検索対象に追加";
            this.checkBox9.UseVisualStyleBackColor = true;
            // 
            // checkBox2
            // 
            this.checkBox2.AutoSize = true;
            this.checkBox2.Location = new System.Drawing.Point(185, 18);
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.Size = new System.Drawing.Size(160, 16);
            this.checkBox2.TabIndex = 4;
            this.checkBox2.Text = "大文字小文字を区別しない";
            this.checkBox2.UseVisualStyleBackColor = true;
            this.checkBox2.CheckedChanged += new System.EventHandler(this.checkBox2_CheckedChanged);
            // 
            // checkBox4
            // 
            this.checkBox4.AutoSize = true;
            this.checkBox4.Location = new System.Drawing.Point(185, 40);
            this.checkBox4.Name = "checkBox4";
            this.checkBox4.Size = new System.Drawing.Size(88, 16);
            this.checkBox4.TabIndex = 5;
            this.checkBox4.Text = "AND/OR検索";
            this.checkBox4.UseVisualStyleBackColor = true;
            this.checkBox4.CheckedChanged += new System.EventHandler(this.checkBox4_CheckedChanged);
            // 
            // checkBox7
            // 
            this.checkBox7.AutoSize = true;
            this.checkBox7.Location = new System.Drawing.Point(185, 62);
            this.checkBox7.Name = "checkBox7";
            this.checkBox7.Size = new System.Drawing.Size(64, 16);
            this.checkBox7.TabIndex = 6;
            this.checkBox7.Text = "半角変換";
            this.checkBox7.UseVisualStyleBackColor = true;
            this.checkBox7.CheckedChanged += new System.EventHandler(this.checkBox7_CheckedChanged);
            // 
            // checkBox5
            // 
            this.checkBox5.AutoSize = true;
            this.checkBox5.Location = new System.Drawing.Point(185, 84);
            this.checkBox5.Name = "checkBox5";
            this.checkBox5.Size = new System.Drawing.Size(64, 16);
            this.checkBox5.TabIndex = 7;
            this.checkBox5.Text = "高速検索";
            this.checkBox5.UseVisualStyleBackColor = true;
            this.checkBox5.CheckedChanged += new System.EventHandler(this.checkBox5_CheckedChanged);
            // 
            // button3
            // 
            this.button3.Enabled = false;
            this.button3.Location = new System.Drawing.Point(266, 80);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(104, 23);
            this.button3.TabIndex = 8;
            this.button3.Text = "情報ファイル生成";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.radioButton1);
            this.groupBox7.Controls.Add(this.radioButton2);
            this.groupBox7.Controls.Add(this.radioButton3);
            this.groupBox7.Enabled = false;
            this.groupBox7.Location = new System.Drawing.Point(380, 12);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(170, 90);
            this.groupBox7.TabIndex = 9;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "フォルダヒット時";
            // 
            // radioButton1
            // 
            this.radioButton1.AutoSize = true;
            this.radioButton1.Checked = true;
            this.radioButton1.Location = new System.Drawing.Point(10, 18);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(52, 16);
            this.radioButton1.TabIndex = 0;
            this.radioButton1.TabStop = true;
            this.radioButton1.Text = "全表示";
            this.radioButton1.UseVisualStyleBackColor = true;
            // 
            // radioButton2
            // 
            this.radioButton2.AutoSize = true;
            this.radioButton2.Location = new System.Drawing.Point(10, 40);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new System.Drawing.Size(112, 16);
            this.radioButton2.TabIndex = 1;
            this.radioButton2.TabStop = true;
            this.radioButton2.Text = "配下をすべて表示";
            this.radioButton2.UseVisualStyleBackColor = true;
            // 
            // radioButton3
            // 
            this.radioButton3.AutoSize = true;
            this.radioButton3.Location = new System.Drawing.Point(10, 62);
            this.radioButton3.Name = "radioButton3";
            this.radioButton3.Size = new System.Drawing.Size(88, 16);
            this.radioButton3.TabIndex = 2;
            this.radioButton3.TabStop = true;
            this.radioButton3.Text = "直下のみ表示";
            this.radioButton3.UseVisualStyleBackColor = true;
            // 
            // groupBox10
            // 
            this.groupBox10.Controls.Add(this.label5);
            this.groupBox10.Location = new System.Drawing.Point(12, 68);
            this.groupBox10.Name = "groupBox10";
            this.groupBox10.Size = new System.Drawing.Size(560, 112);
            this.groupBox10.TabIndex = 12;
            this.groupBox10.TabStop = false;
            this.groupBox10.Text = "圧縮・解凍モード";
            this.groupBox10.Visible = false;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 22);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(240, 24);
            this.label5.TabIndex = 0;
            this.label5.Text = "ツリーまたは一覧の右クリックメニューから\n圧縮・解凍・ファイル操作を行います。";
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.button8);
            this.groupBox1.Controls.Add(this.button14);
            this.groupBox1.Location = new System.Drawing.Point(578, 68);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(310, 112);
            this.groupBox1.TabIndex = 13;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "圧縮・解凍";
            // 
            // button8
            // 
            this.button8.Location = new System.Drawing.Point(16, 30);
            this.button8.Name = "button8";
            this.button8.Size = new System.Drawing.Size(130, 40);
            this.button8.TabIndex = 0;
            this.button8.Text = "圧縮";
            this.button8.UseVisualStyleBackColor = true;
            this.button8.Click += new System.EventHandler(this.button8_Click);
            // 
            // button14
            // 
            this.button14.Location = new System.Drawing.Point(164, 30);
            this.button14.Name = "button14";
            this.button14.Size = new System.Drawing.Size(130, 40);
            this.button14.TabIndex = 1;
            this.button14.Text = "解凍";
            this.button14.UseVisualStyleBackColor = true;
            this.button14.Click += new System.EventHandler(this.button14_Click);
            // 
            // groupBox8
            // 
            this.groupBox8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox8.Controls.Add(this.button9);
            this.groupBox8.Controls.Add(this.button10);
            this.groupBox8.Controls.Add(this.comboBox1);
            this.groupBox8.Controls.Add(this.checkBox11);
            this.groupBox8.Location = new System.Drawing.Point(578, 68);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Size = new System.Drawing.Size(150, 112);
            this.groupBox8.TabIndex = 14;
            this.groupBox8.TabStop = false;
            this.groupBox8.Text = "圧縮";
            this.groupBox8.Visible = false;
            // 
            // button9
            // 
            this.button9.AllowDrop = true;
            this.button9.Location = new System.Drawing.Point(6, 16);
            this.button9.Name = "button9";
            this.button9.Size = new System.Drawing.Size(138, 23);
            this.button9.TabIndex = 0;
            this.button9.Text = "圧縮";
            this.button9.UseVisualStyleBackColor = true;
            this.button9.Click += new System.EventHandler(this.button9_Click);
            this.button9.DragDrop += new System.Windows.Forms.DragEventHandler(this.button9_DragDrop);
            this.button9.DragEnter += new System.Windows.Forms.DragEventHandler(this.DragEnter_All);
            this.button9.DragOver += new System.Windows.Forms.DragEventHandler(this.DragOver_All);
            // 
            // button10
            // 
            this.button10.AllowDrop = true;
            this.button10.Location = new System.Drawing.Point(6, 41);
            this.button10.Name = "button10";
            this.button10.Size = new System.Drawing.Size(138, 23);
            this.button10.TabIndex = 1;
            this.button10.Text = "圧縮（保存先指定）";
            this.button10.UseVisualStyleBackColor = true;
            this.button10.Click += new System.EventHandler(this.button10_Click);
            this.button10.DragDrop += new System.Windows.Forms.DragEventHandler(this.button10_DragDrop);
            this.button10.DragEnter += new System.Windows.Forms.DragEventHandler(this.DragEnter_All);
            this.button10.DragOver += new System.Windows.Forms.DragEventHandler(this.DragOver_All);
            // 
            // comboBox1
            // 
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new System.Drawing.Point(6, 67);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(138, 20);
            this.comboBox1.TabIndex = 2;
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // checkBox11
            // 
            this.checkBox11.AutoSize = true;
            this.checkBox11.Location = new System.Drawing.Point(6, 91);
            this.checkBox11.Name = "checkBox11";
            this.checkBox11.Size = new System.Drawing.Size(76, 16);
            this.checkBox11.TabIndex = 3;
            this.checkBox11.Text = "パスワード";
            this.checkBox11.UseVisualStyleBackColor = true;
            this.checkBox11.CheckedChanged += new System.EventHandler(this.checkBox11_CheckedChanged);
            // 
            // groupBox9
            // 
            this.groupBox9.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox9.Controls.Add(this.button11);
            this.groupBox9.Controls.Add(this.button12);
            this.groupBox9.Controls.Add(this.radioButton4);
            this.groupBox9.Controls.Add(this.radioButton5);
            this.groupBox9.Controls.Add(this.checkBox10);
            this.groupBox9.Location = new System.Drawing.Point(734, 68);
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.Size = new System.Drawing.Size(154, 112);
            this.groupBox9.TabIndex = 15;
            this.groupBox9.TabStop = false;
            this.groupBox9.Text = "解凍";
            this.groupBox9.Visible = false;
            // 
            // button11
            // 
            this.button11.AllowDrop = true;
            this.button11.Location = new System.Drawing.Point(6, 16);
            this.button11.Name = "button11";
            this.button11.Size = new System.Drawing.Size(142, 23);
            this.button11.TabIndex = 0;
            this.button11.Text = "解凍";
            this.button11.UseVisualStyleBackColor = true;
            this.button11.Click += new System.EventHandler(this.button11_Click);
            this.button11.DragDrop += new System.Windows.Forms.DragEventHandler(this.button11_DragDrop);
            this.button11.DragEnter += new System.Windows.Forms.DragEventHandler(this.DragEnter_All);
            this.button11.DragOver += new System.Windows.Forms.DragEventHandler(this.DragOver_All);
            // 
            // button12
            // 
            this.button12.AllowDrop = true;
            this.button12.Location = new System.Drawing.Point(6, 41);
            this.button12.Name = "button12";
            this.button12.Size = new System.Drawing.Size(142, 23);
            this.button12.TabIndex = 1;
            this.button12.Text = "解凍（解凍先指定）";
            this.button12.UseVisualStyleBackColor = true;
            this.button12.Click += new System.EventHandler(this.button12_Click);
            this.button12.DragDrop += new System.Windows.Forms.DragEventHandler(this.button12_DragDrop);
            this.button12.DragEnter += new System.Windows.Forms.DragEventHandler(this.DragEnter_All);
            this.button12.DragOver += new System.Windows.Forms.DragEventHandler(this.DragOver_All);
            // 
            // radioButton4
            // 
            this.radioButton4.AutoSize = true;
            this.radioButton4.Checked = true;
            this.radioButton4.Location = new System.Drawing.Point(6, 69);
            this.radioButton4.Name = "radioButton4";
            this.radioButton4.Size = new System.Drawing.Size(88, 16);
            this.radioButton4.TabIndex = 2;
            this.radioButton4.TabStop = true;
            this.radioButton4.Text = "フォルダ作成";
            this.radioButton4.UseVisualStyleBackColor = true;
            this.radioButton4.CheckedChanged += new System.EventHandler(this.radioButton4_CheckedChanged);
            // 
            // radioButton5
            // 
            this.radioButton5.AutoSize = true;
            this.radioButton5.Location = new System.Drawing.Point(96, 69);
            this.radioButton5.Name = "radioButton5";
            this.radioButton5.Size = new System.Drawing.Size(40, 16);
            this.radioButton5.TabIndex = 3;
            this.radioButton5.TabStop = true;
            this.radioButton5.Text = "直接";
            this.radioButton5.UseVisualStyleBackColor = true;
            this.radioButton5.CheckedChanged += new System.EventHandler(this.radioButton5_CheckedChanged);
            // 
            // checkBox10
            // 
            this.checkBox10.AutoSize = true;
            this.checkBox10.Location = new System.Drawing.Point(6, 91);
            this.checkBox10.Name = "checkBox10";
            this.checkBox10.Size = new System.Drawing.Size(76, 16);
            this.checkBox10.TabIndex = 4;
            this.checkBox10.Text = "パスワード";
            this.checkBox10.UseVisualStyleBackColor = true;
            this.checkBox10.CheckedChanged += new System.EventHandler(this.checkBox10_CheckedChanged);
            // 
            // label4
            // 
            this.label4.AutoEllipsis = true;
            this.label4.Location = new System.Drawing.Point(12, 184);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(440, 18);
            this.label4.TabIndex = 16;
            this.label4.Text = "";
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.AutoEllipsis = true;
            this.label2.Location = new System.Drawing.Point(458, 184);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(430, 18);
            this.label2.TabIndex = 17;
            this.label2.Text = "";
            // 
            // listView1
            // 
            this.listView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5});
            this.listView1.ContextMenuStrip = this.contextMenuStrip1;
            this.listView1.FullRowSelect = true;
            this.listView1.HideSelection = false;
            this.listView1.Location = new System.Drawing.Point(12, 204);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(876, 371);
            this.listView1.TabIndex = 18;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.DoubleClick += new System.EventHandler(this.listView1_DoubleClick);
            this.listView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listView1_KeyDown);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "種別";
            this.columnHeader1.Width = 80;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "パス";
            this.columnHeader2.Width = 340;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "サイズ";
            this.columnHeader3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader3.Width = 80;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "更新日時";
            this.columnHeader4.Width = 130;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "備考";
            this.columnHeader5.Width = 220;
            // 
            // treeView1
            // 
            this.treeView1.AllowDrop = true;
            this.treeView1.ContextMenuStrip = this.contextMenuStrip4;
            this.treeView1.HideSelection = false;
            this.treeView1.ImageIndex = 0;
            this.treeView1.ImageList = this.imageList2;
            this.treeView1.LabelEdit = true;
            this.treeView1.Location = new System.Drawing.Point(12, 204);
            this.treeView1.Name = "treeView1";
            this.treeView1.SelectedImageIndex = 0;
            this.treeView1.Size = new System.Drawing.Size(200, 371);
            this.treeView1.TabIndex = 19;
            this.treeView1.Visible = false;
            this.treeView1.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeView1_AfterLabelEdit);
            this.treeView1.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeView1_BeforeLabelEdit);
            this.treeView1.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeExpand);
            this.treeView1.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterExpand);
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
            this.treeView1.SizeChanged += new System.EventHandler(this.treeView1_SizeChanged);
            this.treeView1.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeView1_DragDrop);
            this.treeView1.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeView1_DragEnter);
            this.treeView1.DragOver += new System.Windows.Forms.DragEventHandler(this.treeView1_DragOver);
            this.treeView1.DragLeave += new System.EventHandler(this.treeView1_DragLeave);
            this.treeView1.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.treeView1_QueryContinueDrag);
            this.treeView1.DoubleClick += new System.EventHandler(this.treeView1_DoubleClick);
            this.treeView1.Enter += new System.EventHandler(this.treeView1_Enter);
            this.treeView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeView1_KeyDown);
            this.treeView1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.treeView1_KeyUp);
            this.treeView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeView1_MouseDown);
            this.treeView1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.treeView1_MouseMove);
            this.treeView1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.treeView1_MouseUp);
            // 
            // size_label
            // 
            this.size_label.Location = new System.Drawing.Point(212, 204);
            this.size_label.Name = "size_label";
            this.size_label.Size = new System.Drawing.Size(6, 371);
            this.size_label.TabIndex = 20;
            this.size_label.Text = "";
            this.size_label.Visible = false;
            this.size_label.MouseDown += new System.Windows.Forms.MouseEventHandler(this.size_label_MouseDown);
            this.size_label.MouseEnter += new System.EventHandler(this.size_label_MouseEnter);
            this.size_label.MouseLeave += new System.EventHandler(this.size_label_MouseLeave);
            this.size_label.MouseMove += new System.Windows.Forms.MouseEventHandler(this.size_label_MouseMove);
            this.size_label.MouseUp += new System.Windows.Forms.MouseEventHandler(this.size_label_MouseUp);
            // 
            // listView2
            // 
            this.listView2.AllowDrop = true;
            this.listView2.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader6,
            this.columnHeader7,
            this.columnHeader8,
            this.columnHeader9});
            this.listView2.ContextMenuStrip = this.contextMenuStrip4;
            this.listView2.FullRowSelect = true;
            this.listView2.HideSelection = false;
            this.listView2.LabelEdit = true;
            this.listView2.Location = new System.Drawing.Point(218, 204);
            this.listView2.Name = "listView2";
            this.listView2.Size = new System.Drawing.Size(670, 371);
            this.listView2.SmallImageList = this.imageList1;
            this.listView2.TabIndex = 21;
            this.listView2.UseCompatibleStateImageBehavior = false;
            this.listView2.View = System.Windows.Forms.View.Details;
            this.listView2.Visible = false;
            this.listView2.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.listView2_AfterLabelEdit);
            this.listView2.BeforeLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.listView2_BeforeLabelEdit);
            this.listView2.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listView2_ColumnClick);
            this.listView2.SelectedIndexChanged += new System.EventHandler(this.listView2_SelectedIndexChanged);
            this.listView2.DragDrop += new System.Windows.Forms.DragEventHandler(this.listView2_DragDrop);
            this.listView2.DragEnter += new System.Windows.Forms.DragEventHandler(this.listView2_DragEnter);
            this.listView2.DragOver += new System.Windows.Forms.DragEventHandler(this.listView2_DragOver);
            this.listView2.DragLeave += new System.EventHandler(this.listView2_DragLeave);
            this.listView2.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.listView2_QueryContinueDrag);
            this.listView2.DoubleClick += new System.EventHandler(this.listView2_DoubleClick);
            this.listView2.Enter += new System.EventHandler(this.listView2_Enter);
            this.listView2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listView2_KeyDown);
            this.listView2.KeyUp += new System.Windows.Forms.KeyEventHandler(this.listView2_KeyUp);
            this.listView2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listView2_MouseDown);
            this.listView2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.listView2_MouseMove);
            this.listView2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listView2_MouseUp);
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "名前";
            this.columnHeader6.Width = 250;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "サイズ";
            this.columnHeader7.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader7.Width = 90;
            // 
            // columnHeader8
            // 
            this.columnHeader8.Text = "更新日時";
            this.columnHeader8.Width = 130;
            // 
            // columnHeader9
            // 
            this.columnHeader9.Text = "備考";
            this.columnHeader9.Width = 180;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.toolStripProgressBar1,
            this.toolStripStatusLabel2,
            this.toolStripProgressBar2,
            this.toolStripStatusLabel3,
            this.toolStripStatusLabel4});
            this.statusStrip1.Location = new System.Drawing.Point(0, 578);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(900, 22);
            this.statusStrip1.TabIndex = 22;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(29, 17);
            this.toolStripStatusLabel1.Text = "検索";
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(100, 16);
            // 
            // toolStripStatusLabel2
            // 
            this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            this.toolStripStatusLabel2.Size = new System.Drawing.Size(65, 17);
            this.toolStripStatusLabel2.Text = "　圧縮・解凍";
            // 
            // toolStripProgressBar2
            // 
            this.toolStripProgressBar2.Name = "toolStripProgressBar2";
            this.toolStripProgressBar2.Size = new System.Drawing.Size(100, 16);
            // 
            // toolStripStatusLabel3
            // 
            this.toolStripStatusLabel3.Name = "toolStripStatusLabel3";
            this.toolStripStatusLabel3.Size = new System.Drawing.Size(77, 17);
            this.toolStripStatusLabel3.Text = "　検索パス：";
            // 
            // toolStripStatusLabel4
            // 
            this.toolStripStatusLabel4.DoubleClickEnabled = true;
            this.toolStripStatusLabel4.Name = "toolStripStatusLabel4";
            this.toolStripStatusLabel4.Size = new System.Drawing.Size(512, 17);
            this.toolStripStatusLabel4.Spring = true;
            this.toolStripStatusLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripStatusLabel4.DoubleClick += new System.EventHandler(this.toolStripStatusLabel4_DoubleClick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.HitToolStripMenuItem,
            this.BikoToolStripMenuItem,
            this.OutPutToolStripMenuItem,
            this.CompModeToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(221, 92);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // HitToolStripMenuItem
            // 
            this.HitToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.HitAllCopyToolStripMenuItem,
            this.HitFileNameCopyToolStripMenuItem,
            this.HitDirNameCopyToolStripMenuItem,
            this.HitExecToolStripMenuItem,
            this.HitDirDispToolStripMenuItem1,
            this.HitDeleteToolStripMenuItem,
            this.HitCompressToolStripMenuItem});
            this.HitToolStripMenuItem.Name = "HitToolStripMenuItem";
            this.HitToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.HitToolStripMenuItem.Text = "ヒットファイル";
            // 
            // HitAllCopyToolStripMenuItem
            // 
            this.HitAllCopyToolStripMenuItem.Name = "HitAllCopyToolStripMenuItem";
            this.HitAllCopyToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.HitAllCopyToolStripMenuItem.Text = "パスをコピー";
            this.HitAllCopyToolStripMenuItem.Click += new System.EventHandler(this.HitCopyMenuItem_Click);
            // 
            // HitFileNameCopyToolStripMenuItem
            // 
            this.HitFileNameCopyToolStripMenuItem.Name = "HitFileNameCopyToolStripMenuItem";
            this.HitFileNameCopyToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.HitFileNameCopyToolStripMenuItem.Text = "ファイル名をコピー";
            this.HitFileNameCopyToolStripMenuItem.Click += new System.EventHandler(this.HitFileNameCopyToolStripMenuItem_Click);
            // 
            // HitDirNameCopyToolStripMenuItem
            // 
            this.HitDirNameCopyToolStripMenuItem.Name = "HitDirNameCopyToolStripMenuItem";
            this.HitDirNameCopyToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.HitDirNameCopyToolStripMenuItem.Text = "フォルダ名をコピー";
            this.HitDirNameCopyToolStripMenuItem.Click += new System.EventHandler(this.HitDirNameCopyToolStripMenuItem_Click);
            // 
            // HitExecToolStripMenuItem
            // 
            this.HitExecToolStripMenuItem.Name = "HitExecToolStripMenuItem";
            this.HitExecToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.HitExecToolStripMenuItem.Text = "開く";
            this.HitExecToolStripMenuItem.Click += new System.EventHandler(this.HitExecMenuItem_Click);
            // 
            // HitDirDispToolStripMenuItem1
            // 
            this.HitDirDispToolStripMenuItem1.Name = "HitDirDispToolStripMenuItem1";
            this.HitDirDispToolStripMenuItem1.Size = new System.Drawing.Size(220, 22);
            this.HitDirDispToolStripMenuItem1.Text = "フォルダを開く";
            this.HitDirDispToolStripMenuItem1.Click += new System.EventHandler(this.HitDirDispToolStripMenuItem1_Click);
            // 
            // HitDeleteToolStripMenuItem
            // 
            this.HitDeleteToolStripMenuItem.Name = "HitDeleteToolStripMenuItem";
            this.HitDeleteToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.HitDeleteToolStripMenuItem.Text = "削除";
            this.HitDeleteToolStripMenuItem.Click += new System.EventHandler(this.HitDeleteMenuItem_Click);
            // 
            // HitCompressToolStripMenuItem
            // 
            this.HitCompressToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.HitCompThisToolStripMenuItem,
            this.HitCompFileToolStripMenuItem,
            this.HitUnCompThisToolStripMenuItem,
            this.HitUnCompDirToolStripMenuItem});
            this.HitCompressToolStripMenuItem.Name = "HitCompressToolStripMenuItem";
            this.HitCompressToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.HitCompressToolStripMenuItem.Text = "圧縮・解凍";
            // 
            // HitCompThisToolStripMenuItem
            // 
            this.HitCompThisToolStripMenuItem.Name = "HitCompThisToolStripMenuItem";
            this.HitCompThisToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.HitCompThisToolStripMenuItem.Text = "ここで圧縮";
            this.HitCompThisToolStripMenuItem.Click += new System.EventHandler(this.HitCompThisToolStripMenuItem_Click);
            // 
            // HitCompFileToolStripMenuItem
            // 
            this.HitCompFileToolStripMenuItem.Name = "HitCompFileToolStripMenuItem";
            this.HitCompFileToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.HitCompFileToolStripMenuItem.Text = "圧縮書庫名を指定して圧縮...";
            this.HitCompFileToolStripMenuItem.Click += new System.EventHandler(this.HitCompFileToolStripMenuItem_Click);
            // 
            // HitUnCompThisToolStripMenuItem
            // 
            this.HitUnCompThisToolStripMenuItem.Name = "HitUnCompThisToolStripMenuItem";
            this.HitUnCompThisToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.HitUnCompThisToolStripMenuItem.Text = "ここで解凍";
            this.HitUnCompThisToolStripMenuItem.Click += new System.EventHandler(this.HitUnCompThisToolStripMenuItem_Click);
            // 
            // HitUnCompDirToolStripMenuItem
            // 
            this.HitUnCompDirToolStripMenuItem.Name = "HitUnCompDirToolStripMenuItem";
            this.HitUnCompDirToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.HitUnCompDirToolStripMenuItem.Text = "解凍場所を指定して解凍...";
            this.HitUnCompDirToolStripMenuItem.Click += new System.EventHandler(this.HitUnCompDirToolStripMenuItem_Click);
            // 
            // BikoToolStripMenuItem
            // 
            this.BikoToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.BikoAllStrCopyToolStripMenuItem1,
            this.BikoFileNameCopyToolStripMenuItem,
            this.BikoDirDispToolStripMenuItem,
            this.BikoCompressToolStripMenuItem});
            this.BikoToolStripMenuItem.Name = "BikoToolStripMenuItem";
            this.BikoToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.BikoToolStripMenuItem.Text = "備考";
            // 
            // BikoAllStrCopyToolStripMenuItem1
            // 
            this.BikoAllStrCopyToolStripMenuItem1.Name = "BikoAllStrCopyToolStripMenuItem1";
            this.BikoAllStrCopyToolStripMenuItem1.Size = new System.Drawing.Size(220, 22);
            this.BikoAllStrCopyToolStripMenuItem1.Text = "備考をコピー";
            this.BikoAllStrCopyToolStripMenuItem1.Click += new System.EventHandler(this.BikouStrCopyMenuItem_Click);
            // 
            // BikoFileNameCopyToolStripMenuItem
            // 
            this.BikoFileNameCopyToolStripMenuItem.Name = "BikoFileNameCopyToolStripMenuItem";
            this.BikoFileNameCopyToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.BikoFileNameCopyToolStripMenuItem.Text = "ファイルを開く";
            this.BikoFileNameCopyToolStripMenuItem.Click += new System.EventHandler(this.BikoFileDispMenuItem_Click);
            // 
            // BikoDirDispToolStripMenuItem
            // 
            this.BikoDirDispToolStripMenuItem.Name = "BikoDirDispToolStripMenuItem";
            this.BikoDirDispToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.BikoDirDispToolStripMenuItem.Text = "フォルダを開く";
            this.BikoDirDispToolStripMenuItem.Click += new System.EventHandler(this.BikoDirDispToolStripMenuItem_Click);
            // 
            // BikoCompressToolStripMenuItem
            // 
            this.BikoCompressToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.BikoCompThisToolStripMenuItem,
            this.BikoCompFileToolStripMenuItem,
            this.BikoUnCompThisToolStripMenuItem,
            this.BikoUnCompDirToolStripMenuItem});
            this.BikoCompressToolStripMenuItem.Name = "BikoCompressToolStripMenuItem";
            this.BikoCompressToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.BikoCompressToolStripMenuItem.Text = "圧縮・解凍";
            // 
            // BikoCompThisToolStripMenuItem
            // 
            this.BikoCompThisToolStripMenuItem.Name = "BikoCompThisToolStripMenuItem";
            this.BikoCompThisToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.BikoCompThisToolStripMenuItem.Text = "ここで圧縮";
            this.BikoCompThisToolStripMenuItem.Click += new System.EventHandler(this.BikoCompThisToolStripMenuItem_Click);
            // 
            // BikoCompFileToolStripMenuItem
            // 
            this.BikoCompFileToolStripMenuItem.Name = "BikoCompFileToolStripMenuItem";
            this.BikoCompFileToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.BikoCompFileToolStripMenuItem.Text = "圧縮書庫名を指定して圧縮...";
            this.BikoCompFileToolStripMenuItem.Click += new System.EventHandler(this.BikoCompFileToolStripMenuItem_Click);
            // 
            // BikoUnCompThisToolStripMenuItem
            // 
            this.BikoUnCompThisToolStripMenuItem.Name = "BikoUnCompThisToolStripMenuItem";
            this.BikoUnCompThisToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.BikoUnCompThisToolStripMenuItem.Text = "ここで解凍";
            this.BikoUnCompThisToolStripMenuItem.Click += new System.EventHandler(this.BikoUnCompThisToolStripMenuItem_Click);
            // 
            // BikoUnCompDirToolStripMenuItem
            // 
            this.BikoUnCompDirToolStripMenuItem.Name = "BikoUnCompDirToolStripMenuItem";
            this.BikoUnCompDirToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.BikoUnCompDirToolStripMenuItem.Text = "解凍場所を指定して解凍...";
            this.BikoUnCompDirToolStripMenuItem.Click += new System.EventHandler(this.BikoUnCompDirToolStripMenuItem_Click);
            // 
            // OutPutToolStripMenuItem
            // 
            this.OutPutToolStripMenuItem.Name = "OutPutToolStripMenuItem";
            this.OutPutToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.OutPutToolStripMenuItem.Text = "結果出力...";
            this.OutPutToolStripMenuItem.Click += new System.EventHandler(this.OutPutToolStripMenuItem_Click);
            // 
            // CompModeToolStripMenuItem
            // 
            this.CompModeToolStripMenuItem.Name = "CompModeToolStripMenuItem";
            this.CompModeToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.CompModeToolStripMenuItem.Text = "圧縮・解凍モードで表示";
            this.CompModeToolStripMenuItem.Click += new System.EventHandler(this.CompModeToolStripMenuItem_Click);
            // 
            // contextMenuStrip3
            // 
            this.contextMenuStrip3.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.undo_MenuItem,
            this.toolStripSeparator1,
            this.cut_MenuItem,
            this.copy_MenuItem,
            this.paste_MenuItem,
            this.delete_MenuItem,
            this.toolStripSeparator2,
            this.allSelectMenuItem,
            this.toolStripSeparator3,
            this.searchStrChangeMenuItem,
            this.searchStrBackMenuItem,
            this.searchStrHistoryMenuItem2,
            this.toolStripSeparator4,
            this.setteiMenuItem,
            this.speciticFileToolStripMenuItem});
            this.contextMenuStrip3.Name = "contextMenuStrip3";
            this.contextMenuStrip3.Size = new System.Drawing.Size(221, 270);
            this.contextMenuStrip3.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip3_Opening);
            // 
            // undo_MenuItem
            // 
            this.undo_MenuItem.Name = "undo_MenuItem";
            this.undo_MenuItem.Size = new System.Drawing.Size(220, 22);
            this.undo_MenuItem.Text = "元に戻す(&U)";
            this.undo_MenuItem.Click += new System.EventHandler(this.undo_MenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(217, 6);
            // 
            // cut_MenuItem
            // 
            this.cut_MenuItem.Name = "cut_MenuItem";
            this.cut_MenuItem.Size = new System.Drawing.Size(220, 22);
            this.cut_MenuItem.Text = "切り取り(&T)";
            this.cut_MenuItem.Click += new System.EventHandler(this.cut_MenuItem_Click);
            // 
            // copy_MenuItem
            // 
            this.copy_MenuItem.Name = "copy_MenuItem";
            this.copy_MenuItem.Size = new System.Drawing.Size(220, 22);
            this.copy_MenuItem.Text = "コピー(&C)";
            this.copy_MenuItem.Click += new System.EventHandler(this.copy_MenuItem_Click);
            // 
            // paste_MenuItem
            // 
            this.paste_MenuItem.Name = "paste_MenuItem";
            this.paste_MenuItem.Size = new System.Drawing.Size(220, 22);
            this.paste_MenuItem.Text = "貼り付け(&P)";
            this.paste_MenuItem.Click += new System.EventHandler(this.paste_MenuItem_Click);
            // 
            // delete_MenuItem
            // 
            this.delete_MenuItem.Name = "delete_MenuItem";
            this.delete_MenuItem.Size = new System.Drawing.Size(220, 22);
            this.delete_MenuItem.Text = "削除(&D)";
            this.delete_MenuItem.Click += new System.EventHandler(this.delete_MenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(217, 6);
            // 
            // allSelectMenuItem
            // 
            this.allSelectMenuItem.Name = "allSelectMenuItem";
            this.allSelectMenuItem.Size = new System.Drawing.Size(220, 22);
            this.allSelectMenuItem.Text = "すべて選択(&A)";
            this.allSelectMenuItem.Click += new System.EventHandler(this.allSelectMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(217, 6);
            // 
            // searchStrChangeMenuItem
            // 
            this.searchStrChangeMenuItem.Name = "searchStrChangeMenuItem";
            this.searchStrChangeMenuItem.Size = new System.Drawing.Size(220, 22);
            this.searchStrChangeMenuItem.Text = "検索文字列を整形";
            this.searchStrChangeMenuItem.Click += new System.EventHandler(this.searchStrChangeMenuItem_Click);
            // 
            // searchStrBackMenuItem
            // 
            this.searchStrBackMenuItem.Name = "searchStrBackMenuItem";
            this.searchStrBackMenuItem.Size = new System.Drawing.Size(220, 22);
            this.searchStrBackMenuItem.Text = "検索文字列を元に戻す";
            this.searchStrBackMenuItem.Click += new System.EventHandler(this.searchStrBackMenuItem_Click);
            // 
            // searchStrHistoryMenuItem2
            // 
            this.searchStrHistoryMenuItem2.Name = "searchStrHistoryMenuItem2";
            this.searchStrHistoryMenuItem2.Size = new System.Drawing.Size(220, 22);
            this.searchStrHistoryMenuItem2.Text = "検索文字列履歴(&H)";
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(217, 6);
            // 
            // setteiMenuItem
            // 
            this.setteiMenuItem.Name = "setteiMenuItem";
            this.setteiMenuItem.Size = new System.Drawing.Size(220, 22);
            this.setteiMenuItem.Text = "設定...";
            this.setteiMenuItem.Click += new System.EventHandler(this.setteiMenuItem_Click);
            // 
            // speciticFileToolStripMenuItem
            // 
            this.speciticFileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.nomalFileToolStripMenuItem,
            this.sourceFileToolStripMenuItem,
            this.bothFileToolStripMenuItem});
            this.speciticFileToolStripMenuItem.Name = "speciticFileToolStripMenuItem";
            this.speciticFileToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.speciticFileToolStripMenuItem.Text = "指定ファイル検索";
            this.speciticFileToolStripMenuItem.Click += new System.EventHandler(this.speciticFileToolStripMenuItem_Click);
            // 
            // nomalFileToolStripMenuItem
            // 
            this.nomalFileToolStripMenuItem.Name = "nomalFileToolStripMenuItem";
            this.nomalFileToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.nomalFileToolStripMenuItem.Text = "通常ファイル";
            this.nomalFileToolStripMenuItem.Click += new System.EventHandler(this.specific_search_select_Click);
            // 
            // sourceFileToolStripMenuItem
            // 
            this.sourceFileToolStripMenuItem.Name = "sourceFileToolStripMenuItem";
            this.sourceFileToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.sourceFileToolStripMenuItem.Text = "ソースファイル";
            this.sourceFileToolStripMenuItem.Click += new System.EventHandler(this.specific_search_select_Click);
            // 
            // bothFileToolStripMenuItem
            // 
            this.bothFileToolStripMenuItem.Name = "bothFileToolStripMenuItem";
            this.bothFileToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.bothFileToolStripMenuItem.Text = "通常ファイル・ソースファイル";
            this.bothFileToolStripMenuItem.Click += new System.EventHandler(this.specific_search_select_Click);
            // 
            // contextMenuStrip4
            // 
            this.contextMenuStrip4.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CompModeCompHereToolStripMenuItem,
            this.CompModeCompFileToolStripMenuItem,
            this.CompModeUnCompHereToolStripMenuItem,
            this.CompModeUnCompFileToolStripMenuItem,
            this.toolStripSeparatorComp,
            this.CompModeAutoExecToolStripMenuItem,
            this.CompModeExecuteToolStripMenuItem,
            this.CompModeDeleteToolStripMenuItem,
            this.CompModeNameChangeToolStripMenuItem,
            this.CompModeSearchAddToolStripMenuItem,
            this.toolStripSeparatorFile,
            this.CompModeCopyToolStripMenuItem,
            this.CompModeCutToolStripMenuItem,
            this.CompModePasteToolStripMenuItem,
            this.toolStripSeparatorCopy,
            this.CompModeNewDirToolStripMenuItem,
            this.CompModeNewFileToolStripMenuItem,
            this.toolStripSeparatorNew,
            this.CompModeUndoToolStripMenuItem,
            this.CompModeRedoToolStripMenuItem,
            this.CompModeFormatToolStripMenuItem,
            this.CompModeEjectToolStripMenuItem,
            this.CompModeSafeToolStripMenuItem,
            this.CompModeMountToolStripMenuItem,
            this.CompModePropertyToolStripMenuItem,
            this.toolStripSeparatorMedia,
            this.CompModeSearchToolStripMenuItem});
            this.contextMenuStrip4.Name = "contextMenuStrip4";
            this.contextMenuStrip4.Size = new System.Drawing.Size(221, 490);
            this.contextMenuStrip4.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip4_Opening);
            this.contextMenuStrip4.Opened += new System.EventHandler(this.contextMenuStrip4_Opened);
            // 
            // CompModeCompHereToolStripMenuItem
            // 
            this.CompModeCompHereToolStripMenuItem.Name = "CompModeCompHereToolStripMenuItem";
            this.CompModeCompHereToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.CompModeCompHereToolStripMenuItem.Text = "ここで圧縮";
            this.CompModeCompHereToolStripMenuItem.Click += new System.EventHandler(this.CompModeCompHereToolStripMenuItem_Click);
            // 
            // CompModeCompFileToolStripMenuItem
            // 
            this.CompModeCompFileToolStripMenuItem.Name = "CompModeCompFileToolStripMenuItem";
            this.CompModeCompFileToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.CompModeCompFileToolStripMenuItem.Text = "圧縮書庫名を指定して圧縮...";
            this.CompModeCompFileToolStripMenuItem.Click += new System.EventHandler(this.CompModeCompFileToolStripMenuItem_Click);
            // 
            // CompModeUnCompHereToolStripMenuItem
            // 
            this.CompModeUnCompHereToolStripMenuItem.Name = "CompModeUnCompHereToolStripMenuItem";
            this.CompModeUnCompHereToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.CompModeUnCompHereToolStripMenuItem.Text = "ここで解凍";
            this.CompModeUnCompHereToolStripMenuItem.Click += new System.EventHandler(this.CompModeUnCompHereToolStripMenuItem_Click);
            // 
            // CompModeUnCompFileToolStripMenuItem
            // 
            this.CompModeUnCompFileToolStripMenuItem.Name = "CompModeUnCompFileToolStripMenuItem";
            this.CompModeUnCompFileToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.CompModeUnCompFileToolStripMenuItem.Text = "解凍場所を指定して解凍...";
            this.CompModeUnCompFileToolStripMenuItem.Click += new System.EventHandler(this.CompModeUnCompFileToolStripMenuItem_Click);
            // 
            // toolStripSeparatorComp
            // 
            this.toolStripSeparatorComp.Name = "toolStripSeparatorComp";
            this.toolStripSeparatorComp.Size = new System.Drawing.Size(217, 6);
            // 
            // CompModeAutoExecToolStripMenuItem
            // 
            this.CompModeAutoExecToolStripMenuItem.Name = "CompModeAutoExecToolStripMenuItem";
            this.CompModeAutoExecToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.CompModeAutoExecToolStripMenuItem.Text = "自動再生";
            this.CompModeAutoExecToolStripMenuItem.Click += new System.EventHandler(this.CompModeAutoExecToolStripMenuItem_Click);
            // 
            // CompModeExecuteToolStripMenuItem
            // 
            this.CompModeExecuteToolStripMenuItem.Name = "CompModeExecuteToolStripMenuItem";
            this.CompModeExecuteToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.CompModeExecuteToolStripMenuItem.Text = "開く";
            this.CompModeExecuteToolStripMenuItem.Click += new System.EventHandler(this.CompModeExecuteToolStripMenuItem_Click);
            // 
            // CompModeDeleteToolStripMenuItem
            // 
            this.CompModeDeleteToolStripMenuItem.Name = "CompModeDeleteToolStripMenuItem";
            this.CompModeDeleteToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.CompModeDeleteToolStripMenuItem.Text = "削除";
            this.CompModeDeleteToolStripMenuItem.Click += new System.EventHandler(this.CompModeDeleteToolStripMenuItem_Click);
            // 
            // CompModeNameChangeToolStripMenuItem
            // 
            this.CompModeNameChangeToolStripMenuItem.Name = "CompModeNameChangeToolStripMenuItem";
            this.CompModeNameChangeToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.CompModeNameChangeToolStripMenuItem.Text = "名前の変更";
            this.CompModeNameChangeToolStripMenuItem.Click += new System.EventHandler(this.CompModeNameChangeToolStripMenuItem_Click);
            // 
            // CompModeSearchAddToolStripMenuItem
            // 
            this.CompModeSearchAddToolStripMenuItem.Name = "CompModeSearchAddToolStripMenuItem";
            this.CompModeSearchAddToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.CompModeSearchAddToolStripMenuItem.Text = "検索対象に追加";
            this.CompModeSearchAddToolStripMenuItem.Click += new System.EventHandler(this.CompModeSearchAddToolStripMenuItem_Click);
            // 
            // toolStripSeparatorFile
            // 
            this.toolStripSeparatorFile.Name = "toolStripSeparatorFile";
            this.toolStripSeparatorFile.Size = new System.Drawing.Size(217, 6);
            // 
            // CompModeCopyToolStripMenuItem
            // 
            this.CompModeCopyToolStripMenuItem.Name = "CompModeCopyToolStripMenuItem";
            this.CompModeCopyToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.CompModeCopyToolStripMenuItem.Text = "コピー";
            this.CompModeCopyToolStripMenuItem.Click += new System.EventHandler(this.CompModeCopyToolStripMenuItem_Click);
            // 
            // CompModeCutToolStripMenuItem
            // 
            this.CompModeCutToolStripMenuItem.Name = "CompModeCutToolStripMenuItem";
            this.CompModeCutToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.CompModeCutToolStripMenuItem.Text = "切り取り";
            this.CompModeCutToolStripMenuItem.Click += new System.EventHandler(this.CompModeCutToolStripMenuItem_Click);
            // 
            // CompModePasteToolStripMenuItem
            // 
            this.CompModePasteToolStripMenuItem.Name = "CompModePasteToolStripMenuItem";
            this.CompModePasteToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.CompModePasteToolStripMenuItem.Text = "貼り付け";
            this.CompModePasteToolStripMenuItem.Click += new System.EventHandler(this.CompModePasteToolStripMenuItem_Click);
            // 
            // toolStripSeparatorCopy
            // 
            this.toolStripSeparatorCopy.Name = "toolStripSeparatorCopy";
            this.toolStripSeparatorCopy.Size = new System.Drawing.Size(217, 6);
            // 
            // CompModeNewDirToolStripMenuItem
            // 
            this.CompModeNewDirToolStripMenuItem.Name = "CompModeNewDirToolStripMenuItem";
            this.CompModeNewDirToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.CompModeNewDirToolStripMenuItem.Text = "新しいフォルダー";
            this.CompModeNewDirToolStripMenuItem.Click += new System.EventHandler(this.CompModeNewDirToolStripMenuItem_Click);
            // 
            // CompModeNewFileToolStripMenuItem
            // 
            this.CompModeNewFileToolStripMenuItem.Name = "CompModeNewFileToolStripMenuItem";
            this.CompModeNewFileToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.CompModeNewFileToolStripMenuItem.Text = "新しいテキスト";
            this.CompModeNewFileToolStripMenuItem.Click += new System.EventHandler(this.CompModeNewFileToolStripMenuItem_Click);
            // 
            // toolStripSeparatorNew
            // 
            this.toolStripSeparatorNew.Name = "toolStripSeparatorNew";
            this.toolStripSeparatorNew.Size = new System.Drawing.Size(217, 6);
            // 
            // CompModeUndoToolStripMenuItem
            // 
            this.CompModeUndoToolStripMenuItem.Name = "CompModeUndoToolStripMenuItem";
            this.CompModeUndoToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.CompModeUndoToolStripMenuItem.Text = "元に戻す";
            this.CompModeUndoToolStripMenuItem.Click += new System.EventHandler(this.CompModeUndoToolStripMenuItem_Click);
            // 
            // CompModeRedoToolStripMenuItem
            // 
            this.CompModeRedoToolStripMenuItem.Name = "CompModeRedoToolStripMenuItem";
            this.CompModeRedoToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.CompModeRedoToolStripMenuItem.Text = "やり直し";
            this.CompModeRedoToolStripMenuItem.Click += new System.EventHandler(this.CompModeRedoToolStripMenuItem_Click);
            // 
            // CompModeFormatToolStripMenuItem
            // 
            this.CompModeFormatToolStripMenuItem.Name = "CompModeFormatToolStripMenuItem";
            this.CompModeFormatToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.CompModeFormatToolStripMenuItem.Text = "フォーマット";
            this.CompModeFormatToolStripMenuItem.Click += new System.EventHandler(this.CompModeFormatToolStripMenuItem_Click);
            // 
            // CompModeEjectToolStripMenuItem
            // 
            this.CompModeEjectToolStripMenuItem.Name = "CompModeEjectToolStripMenuItem";
            this.CompModeEjectToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.CompModeEjectToolStripMenuItem.Text = "取り出し";
            this.CompModeEjectToolStripMenuItem.Click += new System.EventHandler(this.CompModeEjectToolStripMenuItem_Click);
            // 
            // CompModeSafeToolStripMenuItem
            // 
            this.CompModeSafeToolStripMenuItem.Name = "CompModeSafeToolStripMenuItem";
            this.CompModeSafeToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.CompModeSafeToolStripMenuItem.Text = "安全な取り外し";
            this.CompModeSafeToolStripMenuItem.Click += new System.EventHandler(this.CompModeSafeToolStripMenuItem_Click);
            // 
            // CompModeMountToolStripMenuItem
            // 
            this.CompModeMountToolStripMenuItem.Name = "CompModeMountToolStripMenuItem";
            this.CompModeMountToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.CompModeMountToolStripMenuItem.Text = "マウント";
            this.CompModeMountToolStripMenuItem.Click += new System.EventHandler(this.CompModeMountToolStripMenuItem_Click);
            // 
            // CompModePropertyToolStripMenuItem
            // 
            this.CompModePropertyToolStripMenuItem.Name = "CompModePropertyToolStripMenuItem";
            this.CompModePropertyToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.CompModePropertyToolStripMenuItem.Text = "プロパティ";
            this.CompModePropertyToolStripMenuItem.Click += new System.EventHandler(this.CompModePropertyToolStripMenuItem_Click);
            // 
            // toolStripSeparatorMedia
            // 
            this.toolStripSeparatorMedia.Name = "toolStripSeparatorMedia";
            this.toolStripSeparatorMedia.Size = new System.Drawing.Size(217, 6);
            // 
            // CompModeSearchToolStripMenuItem
            // 
            this.CompModeSearchToolStripMenuItem.Name = "CompModeSearchToolStripMenuItem";
            this.CompModeSearchToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.CompModeSearchToolStripMenuItem.Text = "検索モードに戻る";
            this.CompModeSearchToolStripMenuItem.Click += new System.EventHandler(this.CompModeSearchToolStripMenuItem_Click);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // imageList2
            // 
            this.imageList2.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList2.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerReportsProgress = true;
            this.backgroundWorker1.WorkerSupportsCancellation = true;
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // backgroundWorker2
            // 
            this.backgroundWorker2.WorkerReportsProgress = true;
            this.backgroundWorker2.WorkerSupportsCancellation = true;
            this.backgroundWorker2.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker2_DoWork);
            this.backgroundWorker2.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker2_ProgressChanged);
            this.backgroundWorker2.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker2_RunWorkerCompleted);
            // 
            // backgroundWorker3
            // 
            this.backgroundWorker3.WorkerReportsProgress = true;
            this.backgroundWorker3.WorkerSupportsCancellation = true;
            this.backgroundWorker3.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker3_DoWork);
            this.backgroundWorker3.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker3_ProgressChanged);
            this.backgroundWorker3.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker3_RunWorkerCompleted);
            // 
            // backgroundWorker4
            // 
            this.backgroundWorker4.WorkerReportsProgress = true;
            this.backgroundWorker4.WorkerSupportsCancellation = true;
            this.backgroundWorker4.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker4_DoWork);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(900, 600);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.button5);
            this.Controls.Add(this.button4);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.textBox2);
            this.Controls.Add(this.button6);
            this.Controls.Add(this.button7);
            this.Controls.Add(this.button13);
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.groupBox10);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox8);
            this.Controls.Add(this.groupBox9);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.treeView1);
            this.Controls.Add(this.size_label);
            this.Controls.Add(this.listView2);
            this.Controls.Add(this.statusStrip1);
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(640, 400);
            this.Name = "Form1";
            this.Text = "DirectoryFileSearch";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form1_KeyDown);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseDown);
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.groupBox10.ResumeLayout(false);
            this.groupBox10.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox8.ResumeLayout(false);
            this.groupBox8.PerformLayout();
            this.groupBox9.ResumeLayout(false);
            this.groupBox9.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.contextMenuStrip3.ResumeLayout(false);
            this.contextMenuStrip4.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button5;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button button6;
        private System.Windows.Forms.Button button7;
        private System.Windows.Forms.Button button13;
        private System.Windows.Forms.GroupBox groupBox5;
        public System.Windows.Forms.CheckBox checkBox2;
        public System.Windows.Forms.CheckBox checkBox4;
        public System.Windows.Forms.CheckBox checkBox7;
        private System.Windows.Forms.Button button3;
        public System.Windows.Forms.RadioButton radioButton1;
        public System.Windows.Forms.RadioButton radioButton2;
        public System.Windows.Forms.RadioButton radioButton3;
        private System.Windows.Forms.GroupBox groupBox10;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button button8;
        private System.Windows.Forms.Button button14;
        private System.Windows.Forms.GroupBox groupBox8;
        private System.Windows.Forms.Button button9;
        private System.Windows.Forms.Button button10;
        public System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.GroupBox groupBox9;
        private System.Windows.Forms.Button button11;
        private System.Windows.Forms.Button button12;
        public System.Windows.Forms.RadioButton radioButton4;
        public System.Windows.Forms.RadioButton radioButton5;
        public System.Windows.Forms.CheckBox checkBox10;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.Label size_label;
        private System.Windows.Forms.ListView listView2;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ColumnHeader columnHeader7;
        private System.Windows.Forms.ColumnHeader columnHeader8;
        private System.Windows.Forms.ColumnHeader columnHeader9;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel2;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar2;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel3;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel4;
        private System.Windows.Forms.ToolStripMenuItem HitCompThisToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem HitCompFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem HitUnCompThisToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem HitUnCompDirToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem BikoCompThisToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem BikoCompFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem BikoUnCompThisToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem BikoUnCompDirToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip3;
        private System.Windows.Forms.ToolStripMenuItem undo_MenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem cut_MenuItem;
        private System.Windows.Forms.ToolStripMenuItem copy_MenuItem;
        private System.Windows.Forms.ToolStripMenuItem paste_MenuItem;
        private System.Windows.Forms.ToolStripMenuItem delete_MenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem allSelectMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem searchStrChangeMenuItem;
        private System.Windows.Forms.ToolStripMenuItem searchStrBackMenuItem;
        private System.Windows.Forms.ToolStripMenuItem searchStrHistoryMenuItem2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem setteiMenuItem;
        private System.Windows.Forms.ToolStripMenuItem speciticFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem nomalFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sourceFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem bothFileToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip4;
        private System.Windows.Forms.ToolStripMenuItem CompModeCompHereToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem CompModeCompFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem CompModeUnCompHereToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem CompModeUnCompFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparatorComp;
        private System.Windows.Forms.ToolStripMenuItem CompModeAutoExecToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem CompModeExecuteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem CompModeDeleteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem CompModeNameChangeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem CompModeSearchAddToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparatorFile;
        private System.Windows.Forms.ToolStripMenuItem CompModeCopyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem CompModeCutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem CompModePasteToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparatorCopy;
        private System.Windows.Forms.ToolStripMenuItem CompModeNewDirToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem CompModeNewFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparatorNew;
        private System.Windows.Forms.ToolStripMenuItem CompModeUndoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem CompModeRedoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem CompModeFormatToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem CompModeEjectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem CompModeSafeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem CompModeMountToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem CompModePropertyToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparatorMedia;
        private System.Windows.Forms.ToolStripMenuItem CompModeSearchToolStripMenuItem;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ImageList imageList2;
        private System.Windows.Forms.Timer timer1;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.ComponentModel.BackgroundWorker backgroundWorker2;
        private System.ComponentModel.BackgroundWorker backgroundWorker3;
        private System.ComponentModel.BackgroundWorker backgroundWorker4;
    }
}
