namespace Brideno.Plugins
{
	partial class AksAutonomRestoreForm
	{
		private System.ComponentModel.IContainer components = null;

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AksAutonomRestoreForm));
			this.btnAddFiles = new System.Windows.Forms.Button();
			this.lvFiles = new System.Windows.Forms.ListView();
			this.chFileName = new System.Windows.Forms.ColumnHeader();
			this.chFileSize = new System.Windows.Forms.ColumnHeader();
			this.btnProcess = new System.Windows.Forms.Button();
			this.lblAssembly = new System.Windows.Forms.Label();
			this.lvAssembly = new System.Windows.Forms.ListView();
			this.chEntryName = new System.Windows.Forms.ColumnHeader();
			this.chEntryLength = new System.Windows.Forms.ColumnHeader();
			this.cmsAssembly = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.miEditAssembly = new System.Windows.Forms.ToolStripMenuItem();
			this.depthTimeSelector = new Brideno.Controls.LasDepthTimeSelector();
			this.cmsAssembly.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnAddFiles
			// 
			this.btnAddFiles.Location = new System.Drawing.Point(12, 12);
			this.btnAddFiles.Name = "btnAddFiles";
			this.btnAddFiles.Size = new System.Drawing.Size(180, 23);
			this.btnAddFiles.TabIndex = 3;
			this.btnAddFiles.Text = "Добавить файлы...";
			this.btnAddFiles.UseVisualStyleBackColor = true;
			this.btnAddFiles.Click += new System.EventHandler(this.btnAddFiles_Click);
			// 
			// lvFiles
			// 
			this.lvFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lvFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chFileName,
            this.chFileSize});
			this.lvFiles.FullRowSelect = true;
			this.lvFiles.GridLines = true;
			this.lvFiles.Location = new System.Drawing.Point(12, 41);
			this.lvFiles.MultiSelect = false;
			this.lvFiles.Name = "lvFiles";
			this.lvFiles.Size = new System.Drawing.Size(643, 144);
			this.lvFiles.TabIndex = 4;
			this.lvFiles.UseCompatibleStateImageBehavior = false;
			this.lvFiles.View = System.Windows.Forms.View.Details;
			// 
			// chFileName
			// 
			this.chFileName.Text = "Файл";
			this.chFileName.Width = 435;
			// 
			// chFileSize
			// 
			this.chFileSize.Text = "Размер";
			this.chFileSize.Width = 138;
			// 
			// btnProcess
			// 
			this.btnProcess.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnProcess.Enabled = false;
			this.btnProcess.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.btnProcess.Location = new System.Drawing.Point(522, 187);
			this.btnProcess.Name = "btnProcess";
			this.btnProcess.Size = new System.Drawing.Size(133, 24);
			this.btnProcess.TabIndex = 5;
			this.btnProcess.Text = "Обработать";
			this.btnProcess.UseVisualStyleBackColor = true;
			this.btnProcess.Click += new System.EventHandler(this.btnProcess_Click);
			// 
			// lblAssembly
			// 
			this.lblAssembly.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblAssembly.AutoSize = true;
			this.lblAssembly.Location = new System.Drawing.Point(692, 25);
			this.lblAssembly.Name = "lblAssembly";
			this.lblAssembly.Size = new System.Drawing.Size(44, 13);
			this.lblAssembly.TabIndex = 6;
			this.lblAssembly.Text = "Сборка";
			// 
			// lvAssembly
			// 
			this.lvAssembly.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lvAssembly.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chEntryName,
            this.chEntryLength});
			this.lvAssembly.ContextMenuStrip = this.cmsAssembly;
			this.lvAssembly.FullRowSelect = true;
			this.lvAssembly.GridLines = true;
			this.lvAssembly.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvAssembly.HideSelection = false;
			this.lvAssembly.Location = new System.Drawing.Point(695, 41);
			this.lvAssembly.Name = "lvAssembly";
			this.lvAssembly.ShowGroups = false;
			this.lvAssembly.Size = new System.Drawing.Size(246, 144);
			this.lvAssembly.TabIndex = 7;
			this.lvAssembly.UseCompatibleStateImageBehavior = false;
			this.lvAssembly.View = System.Windows.Forms.View.Details;
			// 
			// chEntryName
			// 
			this.chEntryName.Text = "Модуль";
			this.chEntryName.Width = 150;
			// 
			// chEntryLength
			// 
			this.chEntryLength.Text = "Длина";
			// 
			// cmsAssembly
			// 
			this.cmsAssembly.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miEditAssembly});
			this.cmsAssembly.Name = "cmsAssembly";
			this.cmsAssembly.Size = new System.Drawing.Size(129, 26);
			// 
			// miEditAssembly
			// 
			this.miEditAssembly.Name = "miEditAssembly";
			this.miEditAssembly.Size = new System.Drawing.Size(128, 22);
			this.miEditAssembly.Text = "Изменить...";
			this.miEditAssembly.Click += new System.EventHandler(this.miEditAssembly_Click);
			// 
			// depthTimeSelector
			// 
			this.depthTimeSelector.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.depthTimeSelector.Location = new System.Drawing.Point(12, 217);
			this.depthTimeSelector.MaxTime = new System.DateTime(9999, 12, 31, 23, 59, 59, 999);
			this.depthTimeSelector.MinTime = new System.DateTime(((long)(0)));
			this.depthTimeSelector.Name = "depthTimeSelector";
			this.depthTimeSelector.Size = new System.Drawing.Size(935, 411);
			this.depthTimeSelector.TabIndex = 0;
			this.depthTimeSelector.Times = null;
			// 
			// AksAutonomRestoreForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(953, 633);
			this.Controls.Add(this.lvAssembly);
			this.Controls.Add(this.lblAssembly);
			this.Controls.Add(this.btnProcess);
			this.Controls.Add(this.lvFiles);
			this.Controls.Add(this.btnAddFiles);
			this.Controls.Add(this.depthTimeSelector);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "AksAutonomRestoreForm";
			this.Text = "Восстановление автономных данных АКС";
			this.Load += new System.EventHandler(this.AksDirectRestoreForm_Load);
			this.cmsAssembly.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private Brideno.Controls.LasDepthTimeSelector depthTimeSelector;
		private System.Windows.Forms.Button btnAddFiles;
		private System.Windows.Forms.ListView lvFiles;
		private System.Windows.Forms.ColumnHeader chFileName;
		private System.Windows.Forms.ColumnHeader chFileSize;
		private System.Windows.Forms.Button btnProcess;
		private System.Windows.Forms.Label lblAssembly;
		private System.Windows.Forms.ListView lvAssembly;
		private System.Windows.Forms.ContextMenuStrip cmsAssembly;
		private System.Windows.Forms.ToolStripMenuItem miEditAssembly;
		private System.Windows.Forms.ColumnHeader chEntryName;
		private System.Windows.Forms.ColumnHeader chEntryLength;
	}
}
