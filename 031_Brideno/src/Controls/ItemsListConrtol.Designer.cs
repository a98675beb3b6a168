namespace Brideno.Controls
{
    partial class ItemsListConrtol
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

        #region Код, автоматически созданный конструктором компонентов

        /// <summary> 
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ItemsListConrtol));
            this.Items_listBox = new System.Windows.Forms.ListBox();
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.removeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.Add_button = new System.Windows.Forms.Button();
            this.Delete_button = new System.Windows.Forms.Button();
            this.Copy_button = new System.Windows.Forms.Button();
            this.Paste_button = new System.Windows.Forms.Button();
            this.Up_button = new System.Windows.Forms.Button();
            this.Down_button = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.contextMenu.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // Items_listBox
            // 
            resources.ApplyResources(this.Items_listBox, "Items_listBox");
            this.Items_listBox.AllowDrop = true;
            this.Items_listBox.ContextMenuStrip = this.contextMenu;
            this.Items_listBox.FormattingEnabled = true;
            this.Items_listBox.Name = "Items_listBox";
            this.Items_listBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.toolTip1.SetToolTip(this.Items_listBox, resources.GetString("Items_listBox.ToolTip"));
            this.Items_listBox.SelectedIndexChanged += new System.EventHandler(this.Items_listBox_SelectedIndexChanged);
            this.Items_listBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Items_listBox_MouseDown);
            // 
            // contextMenu
            // 
            resources.ApplyResources(this.contextMenu, "contextMenu");
            this.contextMenu.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addToolStripMenuItem,
            this.copyToolStripMenuItem,
            this.pasteToolStripMenuItem,
            this.toolStripSeparator1,
            this.removeToolStripMenuItem,
            this.clearToolStripMenuItem});
            this.contextMenu.Name = "contextMenu";
            this.toolTip1.SetToolTip(this.contextMenu, resources.GetString("contextMenu.ToolTip"));
            this.contextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenu_Opening);
            // 
            // addToolStripMenuItem
            // 
            resources.ApplyResources(this.addToolStripMenuItem, "addToolStripMenuItem");
            this.addToolStripMenuItem.Name = "addToolStripMenuItem";
            this.addToolStripMenuItem.Click += new System.EventHandler(this.Add_button_Click);
            // 
            // copyToolStripMenuItem
            // 
            resources.ApplyResources(this.copyToolStripMenuItem, "copyToolStripMenuItem");
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            this.copyToolStripMenuItem.EnabledChanged += new System.EventHandler(this.copyToolStripMenuItem_EnabledChanged);
            // 
            // pasteToolStripMenuItem
            // 
            resources.ApplyResources(this.pasteToolStripMenuItem, "pasteToolStripMenuItem");
            this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
            this.pasteToolStripMenuItem.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
            this.pasteToolStripMenuItem.EnabledChanged += new System.EventHandler(this.pasteToolStripMenuItem_EnabledChanged);
            // 
            // toolStripSeparator1
            // 
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // removeToolStripMenuItem
            // 
            resources.ApplyResources(this.removeToolStripMenuItem, "removeToolStripMenuItem");
            this.removeToolStripMenuItem.Name = "removeToolStripMenuItem";
            this.removeToolStripMenuItem.Click += new System.EventHandler(this.Delete_button_Click);
            // 
            // clearToolStripMenuItem
            // 
            resources.ApplyResources(this.clearToolStripMenuItem, "clearToolStripMenuItem");
            this.clearToolStripMenuItem.Name = "clearToolStripMenuItem";
            this.clearToolStripMenuItem.Click += new System.EventHandler(this.Clear_button_Click);
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.Add_button);
            this.flowLayoutPanel1.Controls.Add(this.Delete_button);
            this.flowLayoutPanel1.Controls.Add(this.Copy_button);
            this.flowLayoutPanel1.Controls.Add(this.Paste_button);
            this.flowLayoutPanel1.Controls.Add(this.Up_button);
            this.flowLayoutPanel1.Controls.Add(this.Down_button);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.toolTip1.SetToolTip(this.flowLayoutPanel1, resources.GetString("flowLayoutPanel1.ToolTip"));
            // 
            // Add_button
            // 
            resources.ApplyResources(this.Add_button, "Add_button");
            this.Add_button.Name = "Add_button";
            this.toolTip1.SetToolTip(this.Add_button, resources.GetString("Add_button.ToolTip"));
            this.Add_button.UseVisualStyleBackColor = true;
            this.Add_button.Click += new System.EventHandler(this.Add_button_Click);
            // 
            // Delete_button
            // 
            resources.ApplyResources(this.Delete_button, "Delete_button");
            this.Delete_button.Name = "Delete_button";
            this.toolTip1.SetToolTip(this.Delete_button, resources.GetString("Delete_button.ToolTip"));
            this.Delete_button.UseVisualStyleBackColor = true;
            this.Delete_button.Click += new System.EventHandler(this.Delete_button_Click);
            // 
            // Copy_button
            // 
            resources.ApplyResources(this.Copy_button, "Copy_button");
            this.Copy_button.Name = "Copy_button";
            this.toolTip1.SetToolTip(this.Copy_button, resources.GetString("Copy_button.ToolTip"));
            this.Copy_button.UseVisualStyleBackColor = true;
            this.Copy_button.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // Paste_button
            // 
            resources.ApplyResources(this.Paste_button, "Paste_button");
            this.Paste_button.Name = "Paste_button";
            this.toolTip1.SetToolTip(this.Paste_button, resources.GetString("Paste_button.ToolTip"));
            this.Paste_button.UseVisualStyleBackColor = true;
            this.Paste_button.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
            // 
            // Up_button
            // 
            resources.ApplyResources(this.Up_button, "Up_button");
            this.Up_button.Name = "Up_button";
            this.toolTip1.SetToolTip(this.Up_button, resources.GetString("Up_button.ToolTip"));
            this.Up_button.UseVisualStyleBackColor = true;
            this.Up_button.Click += new System.EventHandler(this.Up_toolStripButton_Click);
            // 
            // Down_button
            // 
            resources.ApplyResources(this.Down_button, "Down_button");
            this.Down_button.Name = "Down_button";
            this.toolTip1.SetToolTip(this.Down_button, resources.GetString("Down_button.ToolTip"));
            this.Down_button.UseVisualStyleBackColor = true;
            this.Down_button.Click += new System.EventHandler(this.Down_toolStripButton_Click);
            // 
            // ItemsListConrtol
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.Items_listBox);
            this.Name = "ItemsListConrtol";
            this.toolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.Load += new System.EventHandler(this.ItemsListConrtol_Load);
            this.contextMenu.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
        public System.Windows.Forms.ListBox Items_listBox;
        private System.Windows.Forms.ContextMenuStrip contextMenu;
        private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pasteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem clearToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeToolStripMenuItem;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Button Add_button;
        private System.Windows.Forms.Button Delete_button;
        private System.Windows.Forms.Button Copy_button;
        private System.Windows.Forms.Button Paste_button;
        private System.Windows.Forms.Button Up_button;
        private System.Windows.Forms.Button Down_button;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
