namespace LISConverter
{
    partial class Main_Form
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Main_Form));
            this.LISFrameFormat_listView = new System.Windows.Forms.ListView();
            this.Data_columnHeader = new System.Windows.Forms.ColumnHeader();
            this.Size_columnHeader = new System.Windows.Forms.ColumnHeader();
            this.Represent_columnHeader = new System.Windows.Forms.ColumnHeader();
            this.label1 = new System.Windows.Forms.Label();
            this.FramesCount_textBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.LISRecordsCount_textBox = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.Block34Data_listView = new System.Windows.Forms.ListView();
            this.Block34DataSelect_comboBox = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.LISFormatSpec_listView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.label6 = new System.Windows.Forms.Label();
            this.Main_tabControl = new System.Windows.Forms.TabControl();
            this.LIS2GDTtabPage = new System.Windows.Forms.TabPage();
            this.File_Name_label = new System.Windows.Forms.Label();
            this.LIS_toolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSplitButton1 = new System.Windows.Forms.ToolStripSplitButton();
            this.Save_To_WT_toolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.Save_TO_Cur_Dir_toolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.GDT2LIStabPage = new System.Windows.Forms.TabPage();
            this.GDT_toolStrip = new System.Windows.Forms.ToolStrip();
            this.Open_GDT_toolStripButton = new System.Windows.Forms.ToolStripButton();
            this.Save_To_LIS_toolStripButton = new System.Windows.Forms.ToolStripButton();
            this.Copy_GDT_toolStripButton = new System.Windows.Forms.ToolStripButton();
            this.Paste_GDT_toolStripButton = new System.Windows.Forms.ToolStripButton();
            this.Clear_toolStripButton = new System.Windows.Forms.ToolStripButton();
            this.Paste_From_Clipboard_button = new System.Windows.Forms.Button();
            this.Copy_To_Clipboard_button = new System.Windows.Forms.Button();
            this.Clear_GDT_List_button = new System.Windows.Forms.Button();
            this.ConvertGDT2LISbutton = new System.Windows.Forms.Button();
            this.GDTFiles_listView = new System.Windows.Forms.ListView();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.GDT_Open_button = new System.Windows.Forms.Button();
            this.Cancel_button = new System.Windows.Forms.Button();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.Main_menuStrip = new System.Windows.Forms.MenuStrip();
            this.файлToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.Settings_ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.Exit_ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lISToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.OpenLIS_LISToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SaveGDT2ProgramPath_ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SaveGDT2WorkTable_ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SelectAllLISData_ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gDTToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.AddGDT_ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ClearGDTFiles_ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ConvertGDT2LISToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.PasteFromClipboarf_ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CopyToClipboard_ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.справкаToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.About_ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.Help_ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.GDT2LIS_backgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.LIS2GDT_backgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.State_Label = new System.Windows.Forms.Label();
            this.Main_tabControl.SuspendLayout();
            this.LIS2GDTtabPage.SuspendLayout();
            this.LIS_toolStrip.SuspendLayout();
            this.GDT2LIStabPage.SuspendLayout();
            this.GDT_toolStrip.SuspendLayout();
            this.Main_menuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // LISFrameFormat_listView
            // 
            resources.ApplyResources(this.LISFrameFormat_listView, "LISFrameFormat_listView");
            this.LISFrameFormat_listView.CheckBoxes = true;
            this.LISFrameFormat_listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Data_columnHeader,
            this.Size_columnHeader,
            this.Represent_columnHeader});
            this.LISFrameFormat_listView.FullRowSelect = true;
            this.LISFrameFormat_listView.GridLines = true;
            this.LISFrameFormat_listView.Name = "LISFrameFormat_listView";
            this.LISFrameFormat_listView.UseCompatibleStateImageBehavior = false;
            this.LISFrameFormat_listView.View = System.Windows.Forms.View.Details;
            // 
            // Data_columnHeader
            // 
            resources.ApplyResources(this.Data_columnHeader, "Data_columnHeader");
            // 
            // Size_columnHeader
            // 
            resources.ApplyResources(this.Size_columnHeader, "Size_columnHeader");
            // 
            // Represent_columnHeader
            // 
            resources.ApplyResources(this.Represent_columnHeader, "Represent_columnHeader");
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // FramesCount_textBox
            // 
            resources.ApplyResources(this.FramesCount_textBox, "FramesCount_textBox");
            this.FramesCount_textBox.Name = "FramesCount_textBox";
            this.FramesCount_textBox.ReadOnly = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // LISRecordsCount_textBox
            // 
            resources.ApplyResources(this.LISRecordsCount_textBox, "LISRecordsCount_textBox");
            this.LISRecordsCount_textBox.Name = "LISRecordsCount_textBox";
            this.LISRecordsCount_textBox.ReadOnly = true;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // Block34Data_listView
            // 
            resources.ApplyResources(this.Block34Data_listView, "Block34Data_listView");
            this.Block34Data_listView.FullRowSelect = true;
            this.Block34Data_listView.GridLines = true;
            this.Block34Data_listView.Name = "Block34Data_listView";
            this.Block34Data_listView.UseCompatibleStateImageBehavior = false;
            this.Block34Data_listView.View = System.Windows.Forms.View.Details;
            // 
            // Block34DataSelect_comboBox
            // 
            resources.ApplyResources(this.Block34DataSelect_comboBox, "Block34DataSelect_comboBox");
            this.Block34DataSelect_comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Block34DataSelect_comboBox.FormattingEnabled = true;
            this.Block34DataSelect_comboBox.Name = "Block34DataSelect_comboBox";
            this.Block34DataSelect_comboBox.SelectedIndexChanged += new System.EventHandler(this.Block34_Data_Select_comboBox_SelectedIndexChanged);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // LISFormatSpec_listView
            // 
            resources.ApplyResources(this.LISFormatSpec_listView, "LISFormatSpec_listView");
            this.LISFormatSpec_listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.LISFormatSpec_listView.FullRowSelect = true;
            this.LISFormatSpec_listView.GridLines = true;
            this.LISFormatSpec_listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.LISFormatSpec_listView.Name = "LISFormatSpec_listView";
            this.LISFormatSpec_listView.UseCompatibleStateImageBehavior = false;
            this.LISFormatSpec_listView.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // Main_tabControl
            // 
            resources.ApplyResources(this.Main_tabControl, "Main_tabControl");
            this.Main_tabControl.Controls.Add(this.LIS2GDTtabPage);
            this.Main_tabControl.Controls.Add(this.GDT2LIStabPage);
            this.Main_tabControl.Name = "Main_tabControl";
            this.Main_tabControl.SelectedIndex = 0;
            // 
            // LIS2GDTtabPage
            // 
            resources.ApplyResources(this.LIS2GDTtabPage, "LIS2GDTtabPage");
            this.LIS2GDTtabPage.Controls.Add(this.File_Name_label);
            this.LIS2GDTtabPage.Controls.Add(this.LIS_toolStrip);
            this.LIS2GDTtabPage.Controls.Add(this.Block34Data_listView);
            this.LIS2GDTtabPage.Controls.Add(this.label6);
            this.LIS2GDTtabPage.Controls.Add(this.LISFormatSpec_listView);
            this.LIS2GDTtabPage.Controls.Add(this.LISFrameFormat_listView);
            this.LIS2GDTtabPage.Controls.Add(this.label5);
            this.LIS2GDTtabPage.Controls.Add(this.Block34DataSelect_comboBox);
            this.LIS2GDTtabPage.Controls.Add(this.label1);
            this.LIS2GDTtabPage.Controls.Add(this.label2);
            this.LIS2GDTtabPage.Controls.Add(this.FramesCount_textBox);
            this.LIS2GDTtabPage.Controls.Add(this.LISRecordsCount_textBox);
            this.LIS2GDTtabPage.Controls.Add(this.label4);
            this.LIS2GDTtabPage.Name = "LIS2GDTtabPage";
            this.LIS2GDTtabPage.UseVisualStyleBackColor = true;
            // 
            // File_Name_label
            // 
            resources.ApplyResources(this.File_Name_label, "File_Name_label");
            this.File_Name_label.Name = "File_Name_label";
            // 
            // LIS_toolStrip
            // 
            resources.ApplyResources(this.LIS_toolStrip, "LIS_toolStrip");
            this.LIS_toolStrip.BackColor = System.Drawing.Color.Transparent;
            this.LIS_toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.LIS_toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton1,
            this.toolStripSplitButton1});
            this.LIS_toolStrip.Name = "LIS_toolStrip";
            this.LIS_toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // toolStripButton1
            // 
            resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Click += new System.EventHandler(this.Open_LIS_File_button_Click);
            // 
            // toolStripSplitButton1
            // 
            resources.ApplyResources(this.toolStripSplitButton1, "toolStripSplitButton1");
            this.toolStripSplitButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripSplitButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Save_To_WT_toolStripMenuItem,
            this.Save_TO_Cur_Dir_toolStripMenuItem});
            this.toolStripSplitButton1.Name = "toolStripSplitButton1";
            this.toolStripSplitButton1.ButtonClick += new System.EventHandler(this.toolStripSplitButton1_ButtonClick);
            // 
            // Save_To_WT_toolStripMenuItem
            // 
            resources.ApplyResources(this.Save_To_WT_toolStripMenuItem, "Save_To_WT_toolStripMenuItem");
            this.Save_To_WT_toolStripMenuItem.Checked = true;
            this.Save_To_WT_toolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.Save_To_WT_toolStripMenuItem.Name = "Save_To_WT_toolStripMenuItem";
            this.Save_To_WT_toolStripMenuItem.Click += new System.EventHandler(this.Save_To_WT_toolStripMenuItem_Click);
            // 
            // Save_TO_Cur_Dir_toolStripMenuItem
            // 
            resources.ApplyResources(this.Save_TO_Cur_Dir_toolStripMenuItem, "Save_TO_Cur_Dir_toolStripMenuItem");
            this.Save_TO_Cur_Dir_toolStripMenuItem.Name = "Save_TO_Cur_Dir_toolStripMenuItem";
            this.Save_TO_Cur_Dir_toolStripMenuItem.Click += new System.EventHandler(this.Save_TO_Cur_Dir_toolStripMenuItem_Click);
            // 
            // GDT2LIStabPage
            // 
            resources.ApplyResources(this.GDT2LIStabPage, "GDT2LIStabPage");
            this.GDT2LIStabPage.Controls.Add(this.GDT_toolStrip);
            this.GDT2LIStabPage.Controls.Add(this.Paste_From_Clipboard_button);
            this.GDT2LIStabPage.Controls.Add(this.Copy_To_Clipboard_button);
            this.GDT2LIStabPage.Controls.Add(this.Clear_GDT_List_button);
            this.GDT2LIStabPage.Controls.Add(this.ConvertGDT2LISbutton);
            this.GDT2LIStabPage.Controls.Add(this.GDTFiles_listView);
            this.GDT2LIStabPage.Controls.Add(this.GDT_Open_button);
            this.GDT2LIStabPage.Name = "GDT2LIStabPage";
            this.GDT2LIStabPage.UseVisualStyleBackColor = true;
            // 
            // GDT_toolStrip
            // 
            resources.ApplyResources(this.GDT_toolStrip, "GDT_toolStrip");
            this.GDT_toolStrip.BackColor = System.Drawing.Color.Transparent;
            this.GDT_toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.GDT_toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Open_GDT_toolStripButton,
            this.Save_To_LIS_toolStripButton,
            this.Copy_GDT_toolStripButton,
            this.Paste_GDT_toolStripButton,
            this.Clear_toolStripButton});
            this.GDT_toolStrip.Name = "GDT_toolStrip";
            this.GDT_toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // Open_GDT_toolStripButton
            // 
            resources.ApplyResources(this.Open_GDT_toolStripButton, "Open_GDT_toolStripButton");
            this.Open_GDT_toolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.Open_GDT_toolStripButton.Name = "Open_GDT_toolStripButton";
            this.Open_GDT_toolStripButton.Click += new System.EventHandler(this.Add_GDT_ToolStripMenuItem_Click);
            // 
            // Save_To_LIS_toolStripButton
            // 
            resources.ApplyResources(this.Save_To_LIS_toolStripButton, "Save_To_LIS_toolStripButton");
            this.Save_To_LIS_toolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.Save_To_LIS_toolStripButton.Name = "Save_To_LIS_toolStripButton";
            this.Save_To_LIS_toolStripButton.Click += new System.EventHandler(this.ConvertGDT2LISToolStripMenuItem_Click);
            // 
            // Copy_GDT_toolStripButton
            // 
            resources.ApplyResources(this.Copy_GDT_toolStripButton, "Copy_GDT_toolStripButton");
            this.Copy_GDT_toolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.Copy_GDT_toolStripButton.Name = "Copy_GDT_toolStripButton";
            this.Copy_GDT_toolStripButton.Click += new System.EventHandler(this.Copy_To_Clipboard_ToolStripMenuItem_Click);
            // 
            // Paste_GDT_toolStripButton
            // 
            resources.ApplyResources(this.Paste_GDT_toolStripButton, "Paste_GDT_toolStripButton");
            this.Paste_GDT_toolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.Paste_GDT_toolStripButton.Name = "Paste_GDT_toolStripButton";
            this.Paste_GDT_toolStripButton.Click += new System.EventHandler(this.Paste_From_Clipboarf_ToolStripMenuItem_Click);
            // 
            // Clear_toolStripButton
            // 
            resources.ApplyResources(this.Clear_toolStripButton, "Clear_toolStripButton");
            this.Clear_toolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.Clear_toolStripButton.Name = "Clear_toolStripButton";
            this.Clear_toolStripButton.Click += new System.EventHandler(this.Clear_GDT_Files_ToolStripMenuItem_Click);
            // 
            // Paste_From_Clipboard_button
            // 
            resources.ApplyResources(this.Paste_From_Clipboard_button, "Paste_From_Clipboard_button");
            this.Paste_From_Clipboard_button.Name = "Paste_From_Clipboard_button";
            this.Paste_From_Clipboard_button.UseVisualStyleBackColor = true;
            this.Paste_From_Clipboard_button.Click += new System.EventHandler(this.Paste_From_Clipboarf_ToolStripMenuItem_Click);
            // 
            // Copy_To_Clipboard_button
            // 
            resources.ApplyResources(this.Copy_To_Clipboard_button, "Copy_To_Clipboard_button");
            this.Copy_To_Clipboard_button.Name = "Copy_To_Clipboard_button";
            this.Copy_To_Clipboard_button.UseVisualStyleBackColor = true;
            this.Copy_To_Clipboard_button.Click += new System.EventHandler(this.Copy_To_Clipboard_ToolStripMenuItem_Click);
            // 
            // Clear_GDT_List_button
            // 
            resources.ApplyResources(this.Clear_GDT_List_button, "Clear_GDT_List_button");
            this.Clear_GDT_List_button.Name = "Clear_GDT_List_button";
            this.Clear_GDT_List_button.UseVisualStyleBackColor = true;
            // 
            // ConvertGDT2LISbutton
            // 
            resources.ApplyResources(this.ConvertGDT2LISbutton, "ConvertGDT2LISbutton");
            this.ConvertGDT2LISbutton.Name = "ConvertGDT2LISbutton";
            this.ConvertGDT2LISbutton.UseVisualStyleBackColor = true;
            // 
            // GDTFiles_listView
            // 
            resources.ApplyResources(this.GDTFiles_listView, "GDTFiles_listView");
            this.GDTFiles_listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5,
            this.columnHeader6,
            this.columnHeader7});
            this.GDTFiles_listView.FullRowSelect = true;
            this.GDTFiles_listView.GridLines = true;
            this.GDTFiles_listView.Name = "GDTFiles_listView";
            this.GDTFiles_listView.UseCompatibleStateImageBehavior = false;
            this.GDTFiles_listView.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader3
            // 
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // columnHeader4
            // 
            resources.ApplyResources(this.columnHeader4, "columnHeader4");
            // 
            // columnHeader5
            // 
            resources.ApplyResources(this.columnHeader5, "columnHeader5");
            // 
            // columnHeader6
            // 
            resources.ApplyResources(this.columnHeader6, "columnHeader6");
            // 
            // columnHeader7
            // 
            resources.ApplyResources(this.columnHeader7, "columnHeader7");
            // 
            // GDT_Open_button
            // 
            resources.ApplyResources(this.GDT_Open_button, "GDT_Open_button");
            this.GDT_Open_button.Name = "GDT_Open_button";
            this.GDT_Open_button.UseVisualStyleBackColor = true;
            // 
            // Cancel_button
            // 
            resources.ApplyResources(this.Cancel_button, "Cancel_button");
            this.Cancel_button.Name = "Cancel_button";
            this.Cancel_button.UseVisualStyleBackColor = true;
            this.Cancel_button.Click += new System.EventHandler(this.GDT_Cancel_button_Click);
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.Maximum = 1000;
            this.progressBar.Name = "progressBar";
            // 
            // Main_menuStrip
            // 
            resources.ApplyResources(this.Main_menuStrip, "Main_menuStrip");
            this.Main_menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.файлToolStripMenuItem,
            this.lISToolStripMenuItem,
            this.gDTToolStripMenuItem,
            this.справкаToolStripMenuItem});
            this.Main_menuStrip.Name = "Main_menuStrip";
            this.Main_menuStrip.MenuActivate += new System.EventHandler(this.menuStrip_MenuActivate);
            // 
            // файлToolStripMenuItem
            // 
            resources.ApplyResources(this.файлToolStripMenuItem, "файлToolStripMenuItem");
            this.файлToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator1,
            this.Settings_ToolStripMenuItem,
            this.toolStripSeparator2,
            this.Exit_ToolStripMenuItem});
            this.файлToolStripMenuItem.Name = "файлToolStripMenuItem";
            // 
            // toolStripSeparator1
            // 
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // Settings_ToolStripMenuItem
            // 
            resources.ApplyResources(this.Settings_ToolStripMenuItem, "Settings_ToolStripMenuItem");
            this.Settings_ToolStripMenuItem.Name = "Settings_ToolStripMenuItem";
            this.Settings_ToolStripMenuItem.Click += new System.EventHandler(this.Settings_ToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // Exit_ToolStripMenuItem
            // 
            resources.ApplyResources(this.Exit_ToolStripMenuItem, "Exit_ToolStripMenuItem");
            this.Exit_ToolStripMenuItem.Name = "Exit_ToolStripMenuItem";
            this.Exit_ToolStripMenuItem.Click += new System.EventHandler(this.ExitToolStripMenuItem_Click);
            // 
            // lISToolStripMenuItem
            // 
            resources.ApplyResources(this.lISToolStripMenuItem, "lISToolStripMenuItem");
            this.lISToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.OpenLIS_LISToolStripMenuItem,
            this.SaveGDT2ProgramPath_ToolStripMenuItem,
            this.SaveGDT2WorkTable_ToolStripMenuItem,
            this.SelectAllLISData_ToolStripMenuItem});
            this.lISToolStripMenuItem.Name = "lISToolStripMenuItem";
            // 
            // OpenLIS_LISToolStripMenuItem
            // 
            resources.ApplyResources(this.OpenLIS_LISToolStripMenuItem, "OpenLIS_LISToolStripMenuItem");
            this.OpenLIS_LISToolStripMenuItem.Name = "OpenLIS_LISToolStripMenuItem";
            this.OpenLIS_LISToolStripMenuItem.Click += new System.EventHandler(this.Open_LIS_File_button_Click);
            // 
            // SaveGDT2ProgramPath_ToolStripMenuItem
            // 
            resources.ApplyResources(this.SaveGDT2ProgramPath_ToolStripMenuItem, "SaveGDT2ProgramPath_ToolStripMenuItem");
            this.SaveGDT2ProgramPath_ToolStripMenuItem.Name = "SaveGDT2ProgramPath_ToolStripMenuItem";
            this.SaveGDT2ProgramPath_ToolStripMenuItem.Click += new System.EventHandler(this.SaveGDT2ProgramPathToolStripMenuItem_Click);
            // 
            // SaveGDT2WorkTable_ToolStripMenuItem
            // 
            resources.ApplyResources(this.SaveGDT2WorkTable_ToolStripMenuItem, "SaveGDT2WorkTable_ToolStripMenuItem");
            this.SaveGDT2WorkTable_ToolStripMenuItem.Name = "SaveGDT2WorkTable_ToolStripMenuItem";
            this.SaveGDT2WorkTable_ToolStripMenuItem.Click += new System.EventHandler(this.SaveGDT2WorkTableToolStripMenuItem_Click);
            // 
            // SelectAllLISData_ToolStripMenuItem
            // 
            resources.ApplyResources(this.SelectAllLISData_ToolStripMenuItem, "SelectAllLISData_ToolStripMenuItem");
            this.SelectAllLISData_ToolStripMenuItem.Name = "SelectAllLISData_ToolStripMenuItem";
            this.SelectAllLISData_ToolStripMenuItem.Click += new System.EventHandler(this.Select_All_ToolStripMenuItem_Click);
            // 
            // gDTToolStripMenuItem
            // 
            resources.ApplyResources(this.gDTToolStripMenuItem, "gDTToolStripMenuItem");
            this.gDTToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AddGDT_ToolStripMenuItem,
            this.ClearGDTFiles_ToolStripMenuItem,
            this.ConvertGDT2LISToolStripMenuItem,
            this.PasteFromClipboarf_ToolStripMenuItem,
            this.CopyToClipboard_ToolStripMenuItem});
            this.gDTToolStripMenuItem.Name = "gDTToolStripMenuItem";
            // 
            // AddGDT_ToolStripMenuItem
            // 
            resources.ApplyResources(this.AddGDT_ToolStripMenuItem, "AddGDT_ToolStripMenuItem");
            this.AddGDT_ToolStripMenuItem.Name = "AddGDT_ToolStripMenuItem";
            this.AddGDT_ToolStripMenuItem.Click += new System.EventHandler(this.Add_GDT_ToolStripMenuItem_Click);
            // 
            // ClearGDTFiles_ToolStripMenuItem
            // 
            resources.ApplyResources(this.ClearGDTFiles_ToolStripMenuItem, "ClearGDTFiles_ToolStripMenuItem");
            this.ClearGDTFiles_ToolStripMenuItem.Name = "ClearGDTFiles_ToolStripMenuItem";
            this.ClearGDTFiles_ToolStripMenuItem.Click += new System.EventHandler(this.Clear_GDT_Files_ToolStripMenuItem_Click);
            // 
            // ConvertGDT2LISToolStripMenuItem
            // 
            resources.ApplyResources(this.ConvertGDT2LISToolStripMenuItem, "ConvertGDT2LISToolStripMenuItem");
            this.ConvertGDT2LISToolStripMenuItem.Name = "ConvertGDT2LISToolStripMenuItem";
            this.ConvertGDT2LISToolStripMenuItem.Click += new System.EventHandler(this.ConvertGDT2LISToolStripMenuItem_Click);
            // 
            // PasteFromClipboarf_ToolStripMenuItem
            // 
            resources.ApplyResources(this.PasteFromClipboarf_ToolStripMenuItem, "PasteFromClipboarf_ToolStripMenuItem");
            this.PasteFromClipboarf_ToolStripMenuItem.Name = "PasteFromClipboarf_ToolStripMenuItem";
            this.PasteFromClipboarf_ToolStripMenuItem.Click += new System.EventHandler(this.Paste_From_Clipboarf_ToolStripMenuItem_Click);
            // 
            // CopyToClipboard_ToolStripMenuItem
            // 
            resources.ApplyResources(this.CopyToClipboard_ToolStripMenuItem, "CopyToClipboard_ToolStripMenuItem");
            this.CopyToClipboard_ToolStripMenuItem.Name = "CopyToClipboard_ToolStripMenuItem";
            this.CopyToClipboard_ToolStripMenuItem.Click += new System.EventHandler(this.Copy_To_Clipboard_ToolStripMenuItem_Click);
            // 
            // справкаToolStripMenuItem
            // 
            resources.ApplyResources(this.справкаToolStripMenuItem, "справкаToolStripMenuItem");
            this.справкаToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.About_ToolStripMenuItem,
            this.Help_ToolStripMenuItem});
            this.справкаToolStripMenuItem.Name = "справкаToolStripMenuItem";
            // 
            // About_ToolStripMenuItem
            // 
            resources.ApplyResources(this.About_ToolStripMenuItem, "About_ToolStripMenuItem");
            this.About_ToolStripMenuItem.Name = "About_ToolStripMenuItem";
            this.About_ToolStripMenuItem.Click += new System.EventHandler(this.AboutToolStripMenuItem_Click);
            // 
            // Help_ToolStripMenuItem
            // 
            resources.ApplyResources(this.Help_ToolStripMenuItem, "Help_ToolStripMenuItem");
            this.Help_ToolStripMenuItem.Name = "Help_ToolStripMenuItem";
            this.Help_ToolStripMenuItem.Click += new System.EventHandler(this.Help_ToolStripMenuItem_Click);
            // 
            // GDT2LIS_backgroundWorker
            // 
            this.GDT2LIS_backgroundWorker.WorkerReportsProgress = true;
            this.GDT2LIS_backgroundWorker.WorkerSupportsCancellation = true;
            this.GDT2LIS_backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.ConvertCompleted);
            this.GDT2LIS_backgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker_ProgressChanged);
            // 
            // LIS2GDT_backgroundWorker
            // 
            this.LIS2GDT_backgroundWorker.WorkerReportsProgress = true;
            this.LIS2GDT_backgroundWorker.WorkerSupportsCancellation = true;
            this.LIS2GDT_backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.ConvertCompleted);
            this.LIS2GDT_backgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker_ProgressChanged);
            // 
            // State_Label
            // 
            resources.ApplyResources(this.State_Label, "State_Label");
            this.State_Label.Name = "State_Label";
            // 
            // Main_Form
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.State_Label);
            this.Controls.Add(this.Cancel_button);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.Main_tabControl);
            this.Controls.Add(this.Main_menuStrip);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "Main_Form";
            this.Main_tabControl.ResumeLayout(false);
            this.LIS2GDTtabPage.ResumeLayout(false);
            this.LIS2GDTtabPage.PerformLayout();
            this.LIS_toolStrip.ResumeLayout(false);
            this.LIS_toolStrip.PerformLayout();
            this.GDT2LIStabPage.ResumeLayout(false);
            this.GDT2LIStabPage.PerformLayout();
            this.GDT_toolStrip.ResumeLayout(false);
            this.GDT_toolStrip.PerformLayout();
            this.Main_menuStrip.ResumeLayout(false);
            this.Main_menuStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ListView LISFrameFormat_listView;
        private System.Windows.Forms.ColumnHeader Data_columnHeader;
        private System.Windows.Forms.ColumnHeader Size_columnHeader;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox FramesCount_textBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox LISRecordsCount_textBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ListView Block34Data_listView;
        private System.Windows.Forms.ComboBox Block34DataSelect_comboBox;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ListView LISFormatSpec_listView;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TabControl Main_tabControl;
        private System.Windows.Forms.TabPage LIS2GDTtabPage;
        private System.Windows.Forms.TabPage GDT2LIStabPage;
        private System.Windows.Forms.ListView GDTFiles_listView;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.Button GDT_Open_button;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.Button ConvertGDT2LISbutton;
        private System.Windows.Forms.Button Clear_GDT_List_button;
        private System.Windows.Forms.ColumnHeader Represent_columnHeader;
        private System.Windows.Forms.ColumnHeader columnHeader7;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Label File_Name_label;
        private System.Windows.Forms.MenuStrip Main_menuStrip;
        private System.Windows.Forms.ToolStripMenuItem файлToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem Exit_ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem справкаToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem About_ToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem lISToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem OpenLIS_LISToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem SaveGDT2ProgramPath_ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem gDTToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem AddGDT_ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ClearGDTFiles_ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ConvertGDT2LISToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem SaveGDT2WorkTable_ToolStripMenuItem;
        private System.Windows.Forms.Button Paste_From_Clipboard_button;
        private System.Windows.Forms.Button Copy_To_Clipboard_button;
        private System.Windows.Forms.ToolStripMenuItem PasteFromClipboarf_ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem CopyToClipboard_ToolStripMenuItem;
        private System.Windows.Forms.ToolStrip LIS_toolStrip;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.ToolStripSplitButton toolStripSplitButton1;
        private System.Windows.Forms.ToolStripMenuItem Save_To_WT_toolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem Save_TO_Cur_Dir_toolStripMenuItem;
        private System.Windows.Forms.ToolStrip GDT_toolStrip;
        private System.Windows.Forms.ToolStripButton Open_GDT_toolStripButton;
        private System.Windows.Forms.ToolStripButton Save_To_LIS_toolStripButton;
        private System.Windows.Forms.ToolStripButton Copy_GDT_toolStripButton;
        private System.Windows.Forms.ToolStripButton Paste_GDT_toolStripButton;
        private System.Windows.Forms.ToolStripButton Clear_toolStripButton;
        private System.Windows.Forms.ToolStripMenuItem SelectAllLISData_ToolStripMenuItem;
        private System.ComponentModel.BackgroundWorker GDT2LIS_backgroundWorker;
        private System.Windows.Forms.Button Cancel_button;
        private System.ComponentModel.BackgroundWorker LIS2GDT_backgroundWorker;
        private System.Windows.Forms.ToolStripMenuItem Help_ToolStripMenuItem;
        private System.Windows.Forms.Label State_Label;
        private System.Windows.Forms.ToolStripMenuItem Settings_ToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    }
}
