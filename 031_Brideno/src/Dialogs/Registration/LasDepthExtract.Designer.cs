namespace Brideno.Dialogs.Registration
{
    partial class LasDepthExtract
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LasDepthExtract));
            this.DepthTimeSelector = new Brideno.Controls.LasDepthTimeSelector();
            this.Files_listView = new System.Windows.Forms.ListView();
            this.Name_columnHeader = new System.Windows.Forms.ColumnHeader();
            this.Size_columnHeader = new System.Windows.Forms.ColumnHeader();
            this.OpenLAS_button = new System.Windows.Forms.Button();
            this.MakeFiles_button = new System.Windows.Forms.Button();
            this.Step_comboBox = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.FileList_contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.очиститьToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.убратьИзСпискаToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.label2 = new System.Windows.Forms.Label();
            this.TimeCrvIndex_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.FileList_contextMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TimeCrvIndex_numericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // DepthTimeSelector
            // 
            this.DepthTimeSelector.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DepthTimeSelector.Location = new System.Drawing.Point(12, 268);
            this.DepthTimeSelector.Name = "DepthTimeSelector";
            this.DepthTimeSelector.Size = new System.Drawing.Size(924, 401);
            this.DepthTimeSelector.TabIndex = 1;
            // 
            // Files_listView
            // 
            this.Files_listView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Files_listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Name_columnHeader,
            this.Size_columnHeader});
            this.Files_listView.ContextMenuStrip = this.FileList_contextMenuStrip;
            this.Files_listView.FullRowSelect = true;
            this.Files_listView.GridLines = true;
            this.Files_listView.Location = new System.Drawing.Point(12, 51);
            this.Files_listView.MultiSelect = false;
            this.Files_listView.Name = "Files_listView";
            this.Files_listView.Size = new System.Drawing.Size(924, 169);
            this.Files_listView.TabIndex = 2;
            this.Files_listView.UseCompatibleStateImageBehavior = false;
            this.Files_listView.View = System.Windows.Forms.View.Details;
            // 
            // Name_columnHeader
            // 
            this.Name_columnHeader.Text = "Имя файла";
            this.Name_columnHeader.Width = 578;
            // 
            // Size_columnHeader
            // 
            this.Size_columnHeader.Text = "Размер";
            this.Size_columnHeader.Width = 74;
            // 
            // OpenLAS_button
            // 
            this.OpenLAS_button.Location = new System.Drawing.Point(12, 22);
            this.OpenLAS_button.Name = "OpenLAS_button";
            this.OpenLAS_button.Size = new System.Drawing.Size(180, 23);
            this.OpenLAS_button.TabIndex = 3;
            this.OpenLAS_button.Text = "Добавить файлы LAS";
            this.OpenLAS_button.UseVisualStyleBackColor = true;
            this.OpenLAS_button.Click += new System.EventHandler(this.OpenLAS_button_Click);
            // 
            // MakeFiles_button
            // 
            this.MakeFiles_button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.MakeFiles_button.Enabled = false;
            this.MakeFiles_button.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.MakeFiles_button.Location = new System.Drawing.Point(803, 226);
            this.MakeFiles_button.Name = "MakeFiles_button";
            this.MakeFiles_button.Size = new System.Drawing.Size(133, 24);
            this.MakeFiles_button.TabIndex = 5;
            this.MakeFiles_button.Text = "Преобразовать";
            this.MakeFiles_button.UseVisualStyleBackColor = true;
            this.MakeFiles_button.Click += new System.EventHandler(this.MakeFiles_button_Click);
            // 
            // Step_comboBox
            // 
            this.Step_comboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Step_comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Step_comboBox.FormattingEnabled = true;
            this.Step_comboBox.Items.AddRange(new object[] {
            "1",
            "2",
            "5",
            "10",
            "20"});
            this.Step_comboBox.Location = new System.Drawing.Point(12, 241);
            this.Step_comboBox.Name = "Step_comboBox";
            this.Step_comboBox.Size = new System.Drawing.Size(121, 21);
            this.Step_comboBox.TabIndex = 6;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 225);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(137, 13);
            this.label1.TabIndex = 7;
            this.label1.Text = "Шаг по глубине в LAS, см";
            // 
            // FileList_contextMenuStrip
            // 
            this.FileList_contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.очиститьToolStripMenuItem,
            this.убратьИзСпискаToolStripMenuItem});
            this.FileList_contextMenuStrip.Name = "FileList_contextMenuStrip";
            this.FileList_contextMenuStrip.Size = new System.Drawing.Size(169, 48);
            // 
            // очиститьToolStripMenuItem
            // 
            this.очиститьToolStripMenuItem.Name = "очиститьToolStripMenuItem";
            this.очиститьToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
            this.очиститьToolStripMenuItem.Text = "Очистить";
            this.очиститьToolStripMenuItem.Click += new System.EventHandler(this.очиститьToolStripMenuItem_Click);
            // 
            // убратьИзСпискаToolStripMenuItem
            // 
            this.убратьИзСпискаToolStripMenuItem.Name = "убратьИзСпискаToolStripMenuItem";
            this.убратьИзСпискаToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
            this.убратьИзСпискаToolStripMenuItem.Text = "Убрать из списка";
            this.убратьИзСпискаToolStripMenuItem.Click += new System.EventHandler(this.убратьИзСпискаToolStripMenuItem_Click);
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(211, 225);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(192, 13);
            this.label2.TabIndex = 9;
            this.label2.Text = "Порядковый номер кривой времени";
            // 
            // TimeCrvIndex_numericUpDown
            // 
            this.TimeCrvIndex_numericUpDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.TimeCrvIndex_numericUpDown.Location = new System.Drawing.Point(214, 242);
            this.TimeCrvIndex_numericUpDown.Name = "TimeCrvIndex_numericUpDown";
            this.TimeCrvIndex_numericUpDown.Size = new System.Drawing.Size(122, 20);
            this.TimeCrvIndex_numericUpDown.TabIndex = 10;
            // 
            // LasDepthExtract
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(948, 681);
            this.Controls.Add(this.TimeCrvIndex_numericUpDown);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.Step_comboBox);
            this.Controls.Add(this.MakeFiles_button);
            this.Controls.Add(this.OpenLAS_button);
            this.Controls.Add(this.Files_listView);
            this.Controls.Add(this.DepthTimeSelector);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "LasDepthExtract";
            this.Text = "Сведение LAS файлов с глубиной";
            this.FileList_contextMenuStrip.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.TimeCrvIndex_numericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Brideno.Controls.LasDepthTimeSelector DepthTimeSelector;
        private System.Windows.Forms.ListView Files_listView;
        private System.Windows.Forms.ColumnHeader Name_columnHeader;
        private System.Windows.Forms.ColumnHeader Size_columnHeader;
        private System.Windows.Forms.Button OpenLAS_button;
        private System.Windows.Forms.Button MakeFiles_button;
        private System.Windows.Forms.ComboBox Step_comboBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ContextMenuStrip FileList_contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem очиститьToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem убратьИзСпискаToolStripMenuItem;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown TimeCrvIndex_numericUpDown;
    }
}
