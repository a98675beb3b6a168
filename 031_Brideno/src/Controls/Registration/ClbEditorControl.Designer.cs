namespace Brideno.Controls.Registration
{
    partial class ClbEditorControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ClbEditorControl));
            this.label1 = new System.Windows.Forms.Label();
            this.ClbData_richTextBox = new System.Windows.Forms.RichTextBox();
            this.Enabled_checkBox = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // ClbData_richTextBox
            // 
            this.ClbData_richTextBox.AcceptsTab = true;
            resources.ApplyResources(this.ClbData_richTextBox, "ClbData_richTextBox");
            this.ClbData_richTextBox.Name = "ClbData_richTextBox";
            this.ClbData_richTextBox.TextChanged += new System.EventHandler(this.ClbData_richTextBox_TextChanged);
            this.ClbData_richTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ClbData_richTextBox_KeyDown);
            // 
            // Enabled_checkBox
            // 
            resources.ApplyResources(this.Enabled_checkBox, "Enabled_checkBox");
            this.Enabled_checkBox.Name = "Enabled_checkBox";
            this.Enabled_checkBox.UseVisualStyleBackColor = true;
            this.Enabled_checkBox.CheckedChanged += new System.EventHandler(this.Enabled_checkBox_CheckedChanged);
            // 
            // ClbEditorControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.ClbData_richTextBox);
            this.Controls.Add(this.Enabled_checkBox);
            this.Name = "ClbEditorControl";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RichTextBox ClbData_richTextBox;
        private System.Windows.Forms.CheckBox Enabled_checkBox;
    }
}
