namespace Brideno.Dialogs
{
    partial class CalcSKForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalcSKForm));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.Apply_button = new System.Windows.Forms.Button();
            this.Result_label = new System.Windows.Forms.Label();
            this.Current_label = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.RealDepth_textBox = new System.Windows.Forms.TextBox();
            this.RegistredDepth_textBox = new System.Windows.Forms.TextBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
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
            // Apply_button
            // 
            resources.ApplyResources(this.Apply_button, "Apply_button");
            this.Apply_button.Name = "Apply_button";
            this.Apply_button.UseVisualStyleBackColor = true;
            this.Apply_button.Click += new System.EventHandler(this.Apply_button_Click);
            // 
            // Result_label
            // 
            resources.ApplyResources(this.Result_label, "Result_label");
            this.Result_label.Name = "Result_label";
            // 
            // Current_label
            // 
            resources.ApplyResources(this.Current_label, "Current_label");
            this.Current_label.Name = "Current_label";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.Result_label);
            this.groupBox1.Controls.Add(this.Current_label);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // RealDepth_textBox
            // 
            resources.ApplyResources(this.RealDepth_textBox, "RealDepth_textBox");
            this.RealDepth_textBox.Name = "RealDepth_textBox";
            this.RealDepth_textBox.TextChanged += new System.EventHandler(this.RealDepth_textBox_TextChanged);
            // 
            // RegistredDepth_textBox
            // 
            resources.ApplyResources(this.RegistredDepth_textBox, "RegistredDepth_textBox");
            this.RegistredDepth_textBox.Name = "RegistredDepth_textBox";
            this.RegistredDepth_textBox.TextChanged += new System.EventHandler(this.RealDepth_textBox_TextChanged);
            // 
            // CalcSKForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.RegistredDepth_textBox);
            this.Controls.Add(this.RealDepth_textBox);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.Apply_button);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CalcSKForm";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button Apply_button;
        private System.Windows.Forms.Label Result_label;
        private System.Windows.Forms.Label Current_label;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox RealDepth_textBox;
        private System.Windows.Forms.TextBox RegistredDepth_textBox;
    }
}
