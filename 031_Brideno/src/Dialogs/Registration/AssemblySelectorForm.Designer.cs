namespace Brideno.Dialogs.Registration
{
    partial class AssemblySelectorForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AssemblySelectorForm));
            this.AvailableItems_listBox = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.Move_button = new System.Windows.Forms.Button();
            this.AssemblyInfo_groupBox = new System.Windows.Forms.GroupBox();
            this.AsmDescription_label = new System.Windows.Forms.Label();
            this.Cancel_button = new System.Windows.Forms.Button();
            this.OK_button = new System.Windows.Forms.Button();
            this.Selected_listBox = new System.Windows.Forms.ListBox();
            this.Options_button = new System.Windows.Forms.Button();
            this.Delete_button = new System.Windows.Forms.Button();
            this.Err_label = new System.Windows.Forms.Label();
            this.AsmPicture_button = new System.Windows.Forms.Button();
            this.Filter_panel = new System.Windows.Forms.Panel();
            this.EditFilter_button = new System.Windows.Forms.Button();
            this.Filter_comboBox = new System.Windows.Forms.ComboBox();
            this.Filter_contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.удалитьФильтрToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.label3 = new System.Windows.Forms.Label();
            this.Up_button = new System.Windows.Forms.Button();
            this.Down_button = new System.Windows.Forms.Button();
            this.AddFilter_button = new System.Windows.Forms.Button();
            this.AssemblyInfo_groupBox.SuspendLayout();
            this.Filter_panel.SuspendLayout();
            this.Filter_contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // AvailableItems_listBox
            // 
            resources.ApplyResources(this.AvailableItems_listBox, "AvailableItems_listBox");
            this.AvailableItems_listBox.FormattingEnabled = true;
            this.AvailableItems_listBox.Name = "AvailableItems_listBox";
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
            // Move_button
            // 
            resources.ApplyResources(this.Move_button, "Move_button");
            this.Move_button.Name = "Move_button";
            this.Move_button.UseVisualStyleBackColor = true;
            this.Move_button.Click += new System.EventHandler(this.Move_button_Click);
            // 
            // AssemblyInfo_groupBox
            // 
            resources.ApplyResources(this.AssemblyInfo_groupBox, "AssemblyInfo_groupBox");
            this.AssemblyInfo_groupBox.Controls.Add(this.AsmDescription_label);
            this.AssemblyInfo_groupBox.Name = "AssemblyInfo_groupBox";
            this.AssemblyInfo_groupBox.TabStop = false;
            // 
            // AsmDescription_label
            // 
            resources.ApplyResources(this.AsmDescription_label, "AsmDescription_label");
            this.AsmDescription_label.Name = "AsmDescription_label";
            // 
            // Cancel_button
            // 
            resources.ApplyResources(this.Cancel_button, "Cancel_button");
            this.Cancel_button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel_button.Name = "Cancel_button";
            this.Cancel_button.UseVisualStyleBackColor = true;
            this.Cancel_button.Click += new System.EventHandler(this.Cancel_button_Click);
            // 
            // OK_button
            // 
            resources.ApplyResources(this.OK_button, "OK_button");
            this.OK_button.Name = "OK_button";
            this.OK_button.UseVisualStyleBackColor = true;
            this.OK_button.Click += new System.EventHandler(this.OK_button_Click);
            // 
            // Selected_listBox
            // 
            resources.ApplyResources(this.Selected_listBox, "Selected_listBox");
            this.Selected_listBox.FormattingEnabled = true;
            this.Selected_listBox.Name = "Selected_listBox";
            // 
            // Options_button
            // 
            resources.ApplyResources(this.Options_button, "Options_button");
            this.Options_button.Name = "Options_button";
            this.Options_button.UseVisualStyleBackColor = true;
            this.Options_button.Click += new System.EventHandler(this.Options_button_Click);
            // 
            // Delete_button
            // 
            resources.ApplyResources(this.Delete_button, "Delete_button");
            this.Delete_button.Name = "Delete_button";
            this.Delete_button.UseVisualStyleBackColor = true;
            this.Delete_button.Click += new System.EventHandler(this.Delete_button_Click);
            // 
            // Err_label
            // 
            resources.ApplyResources(this.Err_label, "Err_label");
            this.Err_label.ForeColor = System.Drawing.Color.Red;
            this.Err_label.Name = "Err_label";
            this.Err_label.Click += new System.EventHandler(this.Err_label_Click);
            // 
            // AsmPicture_button
            // 
            resources.ApplyResources(this.AsmPicture_button, "AsmPicture_button");
            this.AsmPicture_button.Name = "AsmPicture_button";
            this.AsmPicture_button.UseVisualStyleBackColor = true;
            this.AsmPicture_button.Click += new System.EventHandler(this.AsmPicture_button_Click_1);
            // 
            // Filter_panel
            // 
            resources.ApplyResources(this.Filter_panel, "Filter_panel");
            this.Filter_panel.Controls.Add(this.EditFilter_button);
            this.Filter_panel.Controls.Add(this.Filter_comboBox);
            this.Filter_panel.Controls.Add(this.label3);
            this.Filter_panel.Name = "Filter_panel";
            // 
            // EditFilter_button
            // 
            resources.ApplyResources(this.EditFilter_button, "EditFilter_button");
            this.EditFilter_button.Name = "EditFilter_button";
            this.EditFilter_button.UseVisualStyleBackColor = true;
            this.EditFilter_button.Click += new System.EventHandler(this.EditFilter_button_Click);
            // 
            // Filter_comboBox
            // 
            this.Filter_comboBox.ContextMenuStrip = this.Filter_contextMenuStrip;
            this.Filter_comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Filter_comboBox.FormattingEnabled = true;
            resources.ApplyResources(this.Filter_comboBox, "Filter_comboBox");
            this.Filter_comboBox.Name = "Filter_comboBox";
            this.Filter_comboBox.SelectedIndexChanged += new System.EventHandler(this.Filter_comboBox_SelectedIndexChanged);
            // 
            // Filter_contextMenuStrip
            // 
            this.Filter_contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.удалитьФильтрToolStripMenuItem});
            this.Filter_contextMenuStrip.Name = "Filter_contextMenuStrip";
            resources.ApplyResources(this.Filter_contextMenuStrip, "Filter_contextMenuStrip");
            this.Filter_contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.Filter_contextMenuStrip_Opening);
            // 
            // удалитьФильтрToolStripMenuItem
            // 
            this.удалитьФильтрToolStripMenuItem.Name = "удалитьФильтрToolStripMenuItem";
            resources.ApplyResources(this.удалитьФильтрToolStripMenuItem, "удалитьФильтрToolStripMenuItem");
            this.удалитьФильтрToolStripMenuItem.Click += new System.EventHandler(this.удалитьФильтрToolStripMenuItem_Click);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // Up_button
            // 
            resources.ApplyResources(this.Up_button, "Up_button");
            this.Up_button.Name = "Up_button";
            this.Up_button.UseVisualStyleBackColor = true;
            this.Up_button.Click += new System.EventHandler(this.Up_button_Click);
            // 
            // Down_button
            // 
            resources.ApplyResources(this.Down_button, "Down_button");
            this.Down_button.Name = "Down_button";
            this.Down_button.UseVisualStyleBackColor = true;
            this.Down_button.Click += new System.EventHandler(this.Down_button_Click);
            // 
            // AddFilter_button
            // 
            resources.ApplyResources(this.AddFilter_button, "AddFilter_button");
            this.AddFilter_button.Name = "AddFilter_button";
            this.AddFilter_button.UseVisualStyleBackColor = true;
            this.AddFilter_button.Click += new System.EventHandler(this.AddFilter_button_Click);
            // 
            // AssemblySelectorForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.Cancel_button;
            this.Controls.Add(this.AddFilter_button);
            this.Controls.Add(this.Down_button);
            this.Controls.Add(this.Up_button);
            this.Controls.Add(this.Filter_panel);
            this.Controls.Add(this.AsmPicture_button);
            this.Controls.Add(this.Err_label);
            this.Controls.Add(this.Delete_button);
            this.Controls.Add(this.Options_button);
            this.Controls.Add(this.Cancel_button);
            this.Controls.Add(this.OK_button);
            this.Controls.Add(this.AssemblyInfo_groupBox);
            this.Controls.Add(this.Move_button);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.Selected_listBox);
            this.Controls.Add(this.AvailableItems_listBox);
            this.MaximizeBox = false;
            this.Name = "AssemblySelectorForm";
            this.AssemblyInfo_groupBox.ResumeLayout(false);
            this.AssemblyInfo_groupBox.PerformLayout();
            this.Filter_panel.ResumeLayout(false);
            this.Filter_panel.PerformLayout();
            this.Filter_contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ListBox AvailableItems_listBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button Move_button;
        private System.Windows.Forms.GroupBox AssemblyInfo_groupBox;
        private System.Windows.Forms.Button Cancel_button;
        private System.Windows.Forms.Button OK_button;
        private System.Windows.Forms.ListBox Selected_listBox;
        private System.Windows.Forms.Button Delete_button;
        private System.Windows.Forms.Label AsmDescription_label;
        private System.Windows.Forms.Label Err_label;
        public System.Windows.Forms.Button Options_button;
        private System.Windows.Forms.Button AsmPicture_button;
        private System.Windows.Forms.Panel Filter_panel;
        private System.Windows.Forms.ComboBox Filter_comboBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button EditFilter_button;
        private System.Windows.Forms.Button Up_button;
        private System.Windows.Forms.Button Down_button;
        private System.Windows.Forms.Button AddFilter_button;
        private System.Windows.Forms.ContextMenuStrip Filter_contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem удалитьФильтрToolStripMenuItem;
    }
}
