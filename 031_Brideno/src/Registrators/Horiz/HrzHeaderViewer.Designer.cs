namespace Brideno.Registrators.Horiz
{
    partial class HrzHeaderViewer
    {
        /// <summary>
        /// Обязательная переменная конструктора.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HrzHeaderViewer));
            this.AsmPic_panel = new System.Windows.Forms.Panel();
            this.Asm_pictureBox = new System.Windows.Forms.PictureBox();
            this.listView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.Image_contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.сохранитьИзображениеВФайлToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.копироватьИзображениеToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.AsmPic_panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Asm_pictureBox)).BeginInit();
            this.Image_contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // AsmPic_panel
            // 
            this.AsmPic_panel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.AsmPic_panel.AutoScroll = true;
            this.AsmPic_panel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.AsmPic_panel.Controls.Add(this.Asm_pictureBox);
            this.AsmPic_panel.Location = new System.Drawing.Point(479, 12);
            this.AsmPic_panel.Name = "AsmPic_panel";
            this.AsmPic_panel.Size = new System.Drawing.Size(511, 634);
            this.AsmPic_panel.TabIndex = 3;
            // 
            // Asm_pictureBox
            // 
            this.Asm_pictureBox.ContextMenuStrip = this.Image_contextMenuStrip;
            this.Asm_pictureBox.Location = new System.Drawing.Point(3, 3);
            this.Asm_pictureBox.Name = "Asm_pictureBox";
            this.Asm_pictureBox.Size = new System.Drawing.Size(500, 123);
            this.Asm_pictureBox.TabIndex = 1;
            this.Asm_pictureBox.TabStop = false;
            // 
            // listView
            // 
            this.listView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.listView.FullRowSelect = true;
            this.listView.GridLines = true;
            this.listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listView.HideSelection = false;
            this.listView.Location = new System.Drawing.Point(12, 12);
            this.listView.Name = "listView";
            this.listView.Size = new System.Drawing.Size(461, 634);
            this.listView.TabIndex = 4;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Название параметра";
            this.columnHeader1.Width = 285;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Значение";
            this.columnHeader2.Width = 154;
            // 
            // Image_contextMenuStrip
            // 
            this.Image_contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.сохранитьИзображениеВФайлToolStripMenuItem,
            this.копироватьИзображениеToolStripMenuItem});
            this.Image_contextMenuStrip.Name = "Image_contextMenuStrip";
            this.Image_contextMenuStrip.Size = new System.Drawing.Size(251, 70);
            // 
            // сохранитьИзображениеВФайлToolStripMenuItem
            // 
            this.сохранитьИзображениеВФайлToolStripMenuItem.Name = "сохранитьИзображениеВФайлToolStripMenuItem";
            this.сохранитьИзображениеВФайлToolStripMenuItem.Size = new System.Drawing.Size(250, 22);
            this.сохранитьИзображениеВФайлToolStripMenuItem.Text = "Сохранить изображение в файл";
            this.сохранитьИзображениеВФайлToolStripMenuItem.Click += new System.EventHandler(this.сохранитьИзображениеВФайлToolStripMenuItem_Click);
            // 
            // копироватьИзображениеToolStripMenuItem
            // 
            this.копироватьИзображениеToolStripMenuItem.Name = "копироватьИзображениеToolStripMenuItem";
            this.копироватьИзображениеToolStripMenuItem.Size = new System.Drawing.Size(250, 22);
            this.копироватьИзображениеToolStripMenuItem.Text = "Копировать изображение";
            this.копироватьИзображениеToolStripMenuItem.Click += new System.EventHandler(this.копироватьИзображениеToolStripMenuItem_Click);
            // 
            // HrzHeaderViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1007, 658);
            this.Controls.Add(this.listView);
            this.Controls.Add(this.AsmPic_panel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Name = "HrzHeaderViewer";
            this.Text = "Просмотр шапки";
            this.AsmPic_panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Asm_pictureBox)).EndInit();
            this.Image_contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Panel AsmPic_panel;
        private System.Windows.Forms.PictureBox Asm_pictureBox;
        private System.Windows.Forms.ListView listView;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ContextMenuStrip Image_contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem сохранитьИзображениеВФайлToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem копироватьИзображениеToolStripMenuItem;
    }
}
