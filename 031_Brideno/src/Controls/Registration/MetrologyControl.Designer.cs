namespace Brideno.Controls.Registration
{
    partial class MetrologyControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MetrologyControl));
            this.Consts_groupBox = new System.Windows.Forms.GroupBox();
            this.Additional_button = new System.Windows.Forms.Button();
            this.Constants_RichTextBox = new System.Windows.Forms.RichTextBox();
            this.LoadConsts_button = new System.Windows.Forms.Button();
            this.clb_groupBox = new System.Windows.Forms.GroupBox();
            this.clbEditorControl = new ClbEditorControl();
            this.Consts_groupBox.SuspendLayout();
            this.clb_groupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // Consts_groupBox
            // 
            resources.ApplyResources(this.Consts_groupBox, "Consts_groupBox");
            this.Consts_groupBox.Controls.Add(this.Additional_button);
            this.Consts_groupBox.Controls.Add(this.Constants_RichTextBox);
            this.Consts_groupBox.Controls.Add(this.LoadConsts_button);
            this.Consts_groupBox.Name = "Consts_groupBox";
            this.Consts_groupBox.TabStop = false;
            // 
            // Additional_button
            // 
            resources.ApplyResources(this.Additional_button, "Additional_button");
            this.Additional_button.Name = "Additional_button";
            this.Additional_button.UseVisualStyleBackColor = true;
            this.Additional_button.Click += new System.EventHandler(this.Additional_button_Click);
            // 
            // Constants_RichTextBox
            // 
            this.Constants_RichTextBox.AcceptsTab = true;
            resources.ApplyResources(this.Constants_RichTextBox, "Constants_RichTextBox");
            this.Constants_RichTextBox.Name = "Constants_RichTextBox";
            this.Constants_RichTextBox.TextChanged += new System.EventHandler(this.OnPropertyChanged);
            // 
            // LoadConsts_button
            // 
            resources.ApplyResources(this.LoadConsts_button, "LoadConsts_button");
            this.LoadConsts_button.Name = "LoadConsts_button";
            this.LoadConsts_button.UseVisualStyleBackColor = true;
            this.LoadConsts_button.Click += new System.EventHandler(this.LoadConsts_button_Click);
            // 
            // clb_groupBox
            // 
            resources.ApplyResources(this.clb_groupBox, "clb_groupBox");
            this.clb_groupBox.Controls.Add(this.clbEditorControl);
            this.clb_groupBox.Name = "clb_groupBox";
            this.clb_groupBox.TabStop = false;
            // 
            // clbEditorControl
            // 
            resources.ApplyResources(this.clbEditorControl, "clbEditorControl");
            this.clbEditorControl.Name = "clbEditorControl";
            this.clbEditorControl.PropertyChanged += new System.EventHandler<System.EventArgs>(this.OnPropertyChanged);
            // 
            // MetrologyControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Consts_groupBox);
            this.Controls.Add(this.clb_groupBox);
            this.Name = "MetrologyControl";
            this.Consts_groupBox.ResumeLayout(false);
            this.clb_groupBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox Consts_groupBox;
        private System.Windows.Forms.RichTextBox Constants_RichTextBox;
        private System.Windows.Forms.Button LoadConsts_button;
        private System.Windows.Forms.GroupBox clb_groupBox;
        private ClbEditorControl clbEditorControl;
        private System.Windows.Forms.Button Additional_button;
    }
}
