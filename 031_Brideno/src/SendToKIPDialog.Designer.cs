namespace Brideno
{
    using Brideno.Controls;
    using System.Windows.Forms;

    partial class SendToKipDialog
    {
        /// <summary>
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SendToKipDialog));
            this.IntervalInfo_propertyGrid = new System.Windows.Forms.PropertyGrid();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.Create_button = new System.Windows.Forms.Button();
            this.OpenFilder_button = new System.Windows.Forms.Button();
            this.SelectAll_button = new System.Windows.Forms.Button();
            this.ClearSelection_button = new System.Windows.Forms.Button();
            this.Delete_button = new System.Windows.Forms.Button();
            this.WriteParams_propertyGrid = new System.Windows.Forms.PropertyGrid();
            this.label3 = new System.Windows.Forms.Label();
            this.Exit_button = new System.Windows.Forms.Button();
            this.ViewInterval_button = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.Intervals_listView = new System.Windows.Forms.ListView();
            this.Date_columnHeader = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.Depth_columnHeader = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.Name_columnHeader = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.Direction_columnHeader = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.Well_columnHeader = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.Description_columnHeader = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.SN_columnHeader = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.Asm_columnHeader = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.openIntervalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editWellInfoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.FolderSelect_panel = new System.Windows.Forms.Panel();
            this.WellNumFolder_checkBox = new System.Windows.Forms.CheckBox();
            this.button1 = new System.Windows.Forms.Button();
            this.Folder_label = new System.Windows.Forms.Label();
            this.SelectedFolder_radioButton = new System.Windows.Forms.RadioButton();
            this.NewFolder_radioButton = new System.Windows.Forms.RadioButton();
            this.pageSetupDialog1 = new System.Windows.Forms.PageSetupDialog();
            this.TimeFilter_CombpBox = new Brideno.Controls.EnumCombpBox();
            this.contextMenuStrip1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.FolderSelect_panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // IntervalInfo_propertyGrid
            // 
            resources.ApplyResources(this.IntervalInfo_propertyGrid, "IntervalInfo_propertyGrid");
            this.IntervalInfo_propertyGrid.CategoryForeColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.IntervalInfo_propertyGrid.Name = "IntervalInfo_propertyGrid";
            this.IntervalInfo_propertyGrid.PropertySort = System.Windows.Forms.PropertySort.NoSort;
            this.IntervalInfo_propertyGrid.TabStop = false;
            this.IntervalInfo_propertyGrid.ToolbarVisible = false;
            this.IntervalInfo_propertyGrid.ViewForeColor = System.Drawing.Color.Black;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // Create_button
            // 
            resources.ApplyResources(this.Create_button, "Create_button");
            this.Create_button.Name = "Create_button";
            this.Create_button.UseVisualStyleBackColor = true;
            this.Create_button.Click += new System.EventHandler(this.Create_button_Click);
            // 
            // OpenFilder_button
            // 
            resources.ApplyResources(this.OpenFilder_button, "OpenFilder_button");
            this.OpenFilder_button.Name = "OpenFilder_button";
            this.OpenFilder_button.UseVisualStyleBackColor = true;
            this.OpenFilder_button.Click += new System.EventHandler(this.OpenFolder_button_Click);
            // 
            // SelectAll_button
            // 
            resources.ApplyResources(this.SelectAll_button, "SelectAll_button");
            this.SelectAll_button.Name = "SelectAll_button";
            this.SelectAll_button.TabStop = false;
            this.SelectAll_button.UseVisualStyleBackColor = true;
            this.SelectAll_button.Click += new System.EventHandler(this.SelectAll_button_Click);
            // 
            // ClearSelection_button
            // 
            resources.ApplyResources(this.ClearSelection_button, "ClearSelection_button");
            this.ClearSelection_button.Name = "ClearSelection_button";
            this.ClearSelection_button.TabStop = false;
            this.ClearSelection_button.UseVisualStyleBackColor = true;
            this.ClearSelection_button.Click += new System.EventHandler(this.ClearSelection_button_Click);
            // 
            // Delete_button
            // 
            resources.ApplyResources(this.Delete_button, "Delete_button");
            this.Delete_button.Name = "Delete_button";
            this.Delete_button.TabStop = false;
            this.Delete_button.UseVisualStyleBackColor = true;
            this.Delete_button.Click += new System.EventHandler(this.Delete_button_Click);
            // 
            // WriteParams_propertyGrid
            // 
            resources.ApplyResources(this.WriteParams_propertyGrid, "WriteParams_propertyGrid");
            this.WriteParams_propertyGrid.CategoryForeColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.WriteParams_propertyGrid.Name = "WriteParams_propertyGrid";
            this.WriteParams_propertyGrid.PropertySort = System.Windows.Forms.PropertySort.NoSort;
            this.WriteParams_propertyGrid.TabStop = false;
            this.WriteParams_propertyGrid.ToolbarVisible = false;
            this.WriteParams_propertyGrid.ViewForeColor = System.Drawing.Color.Black;
            this.WriteParams_propertyGrid.Click += new System.EventHandler(this.WriteParams_propertyGrid_Click);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // Exit_button
            // 
            resources.ApplyResources(this.Exit_button, "Exit_button");
            this.Exit_button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Exit_button.Name = "Exit_button";
            this.Exit_button.TabStop = false;
            this.Exit_button.UseVisualStyleBackColor = true;
            this.Exit_button.Click += new System.EventHandler(this.Exit_button_Click);
            // 
            // ViewInterval_button
            // 
            resources.ApplyResources(this.ViewInterval_button, "ViewInterval_button");
            this.ViewInterval_button.Name = "ViewInterval_button";
            this.ViewInterval_button.TabStop = false;
            this.ViewInterval_button.UseVisualStyleBackColor = true;
            this.ViewInterval_button.Click += new System.EventHandler(this.ViewInterval_button_Click);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            this.label4.Click += new System.EventHandler(this.label4_Click);
            // 
            // Intervals_listView
            // 
            resources.ApplyResources(this.Intervals_listView, "Intervals_listView");
            this.Intervals_listView.CheckBoxes = true;
            this.Intervals_listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Date_columnHeader,
            this.Depth_columnHeader,
            this.Name_columnHeader,
            this.Direction_columnHeader,
            this.Well_columnHeader,
            this.Description_columnHeader,
            this.SN_columnHeader,
            this.Asm_columnHeader});
            this.Intervals_listView.ContextMenuStrip = this.contextMenuStrip1;
            this.Intervals_listView.FullRowSelect = true;
            this.Intervals_listView.GridLines = true;
            this.Intervals_listView.HideSelection = false;
            this.Intervals_listView.MultiSelect = false;
            this.Intervals_listView.Name = "Intervals_listView";
            this.Intervals_listView.UseCompatibleStateImageBehavior = false;
            this.Intervals_listView.View = System.Windows.Forms.View.Details;
            this.Intervals_listView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.Intervals_listView_ColumnClick);
            this.Intervals_listView.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.Intervals_listView_ItemChecked);
            this.Intervals_listView.SelectedIndexChanged += new System.EventHandler(this.Intervals_listView_SelectedIndexChanged);
            // 
            // Date_columnHeader
            // 
            resources.ApplyResources(this.Date_columnHeader, "Date_columnHeader");
            // 
            // Depth_columnHeader
            // 
            resources.ApplyResources(this.Depth_columnHeader, "Depth_columnHeader");
            // 
            // Name_columnHeader
            // 
            resources.ApplyResources(this.Name_columnHeader, "Name_columnHeader");
            // 
            // Direction_columnHeader
            // 
            resources.ApplyResources(this.Direction_columnHeader, "Direction_columnHeader");
            // 
            // Well_columnHeader
            // 
            resources.ApplyResources(this.Well_columnHeader, "Well_columnHeader");
            // 
            // Description_columnHeader
            // 
            resources.ApplyResources(this.Description_columnHeader, "Description_columnHeader");

            // 
            // SN_columnHeader
            // 
            resources.ApplyResources(this.SN_columnHeader, "SN_columnHeader");

            resources.ApplyResources(this.Asm_columnHeader, "Asm_columnHeader");

            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openIntervalToolStripMenuItem,
            this.editWellInfoToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // openIntervalToolStripMenuItem
            // 
            this.openIntervalToolStripMenuItem.Name = "openIntervalToolStripMenuItem";
            resources.ApplyResources(this.openIntervalToolStripMenuItem, "openIntervalToolStripMenuItem");
            this.openIntervalToolStripMenuItem.Click += new System.EventHandler(this.openIntervalToolStripMenuItem_Click);
            // 
            // editWellInfoToolStripMenuItem
            // 
            this.editWellInfoToolStripMenuItem.Name = "editWellInfoToolStripMenuItem";
            resources.ApplyResources(this.editWellInfoToolStripMenuItem, "editWellInfoToolStripMenuItem");
            this.editWellInfoToolStripMenuItem.Click += new System.EventHandler(this.editWellInfoToolStripMenuItem_Click);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.FolderSelect_panel);
            this.groupBox1.Controls.Add(this.SelectedFolder_radioButton);
            this.groupBox1.Controls.Add(this.NewFolder_radioButton);
            this.groupBox1.Controls.Add(this.Create_button);
            this.groupBox1.Controls.Add(this.OpenFilder_button);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // FolderSelect_panel
            // 
            this.FolderSelect_panel.Controls.Add(this.WellNumFolder_checkBox);
            this.FolderSelect_panel.Controls.Add(this.button1);
            this.FolderSelect_panel.Controls.Add(this.Folder_label);
            resources.ApplyResources(this.FolderSelect_panel, "FolderSelect_panel");
            this.FolderSelect_panel.Name = "FolderSelect_panel";
            // 
            // WellNumFolder_checkBox
            // 
            resources.ApplyResources(this.WellNumFolder_checkBox, "WellNumFolder_checkBox");
            this.WellNumFolder_checkBox.Name = "WellNumFolder_checkBox";
            this.WellNumFolder_checkBox.UseVisualStyleBackColor = true;
            this.WellNumFolder_checkBox.CheckedChanged += new System.EventHandler(this.WellNumFolder_checkBox_CheckedChanged);
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // Folder_label
            // 
            resources.ApplyResources(this.Folder_label, "Folder_label");
            this.Folder_label.Name = "Folder_label";
            // 
            // SelectedFolder_radioButton
            // 
            resources.ApplyResources(this.SelectedFolder_radioButton, "SelectedFolder_radioButton");
            this.SelectedFolder_radioButton.Name = "SelectedFolder_radioButton";
            this.SelectedFolder_radioButton.UseVisualStyleBackColor = true;
            this.SelectedFolder_radioButton.CheckedChanged += new System.EventHandler(this.NewFolder_radioButton_CheckedChanged);
            // 
            // NewFolder_radioButton
            // 
            resources.ApplyResources(this.NewFolder_radioButton, "NewFolder_radioButton");
            this.NewFolder_radioButton.Checked = true;
            this.NewFolder_radioButton.Name = "NewFolder_radioButton";
            this.NewFolder_radioButton.TabStop = true;
            this.NewFolder_radioButton.UseVisualStyleBackColor = true;
            this.NewFolder_radioButton.CheckedChanged += new System.EventHandler(this.NewFolder_radioButton_CheckedChanged);
            // 
            // TimeFilter_CombpBox
            // 
            resources.ApplyResources(this.TimeFilter_CombpBox, "TimeFilter_CombpBox");
            this.TimeFilter_CombpBox.Name = "TimeFilter_CombpBox";
            this.TimeFilter_CombpBox.Selected = null;
            this.TimeFilter_CombpBox.SelectedItemChanged += new System.EventHandler<System.EventArgs>(this.TimeFilter_CombpBox_SelectedItemChanged);
            this.TimeFilter_CombpBox.Load += new System.EventHandler(this.TimeFilter_CombpBox_Load);
            // 
            // SendToKipDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.Exit_button;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.Intervals_listView);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.TimeFilter_CombpBox);
            this.Controls.Add(this.Exit_button);
            this.Controls.Add(this.ViewInterval_button);
            this.Controls.Add(this.Delete_button);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.ClearSelection_button);
            this.Controls.Add(this.SelectAll_button);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.WriteParams_propertyGrid);
            this.Controls.Add(this.IntervalInfo_propertyGrid);
            this.MinimizeBox = false;
            this.Name = "SendToKipDialog";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.SendToKipDialog_Load);
            this.contextMenuStrip1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.FolderSelect_panel.ResumeLayout(false);
            this.FolderSelect_panel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
