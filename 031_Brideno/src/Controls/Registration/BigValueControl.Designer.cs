namespace Brideno.Controls.Registration
{
    partial class BigValueControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BigValueControl));
            this.Name_label = new System.Windows.Forms.Label();
            this.Value_label = new System.Windows.Forms.Label();
            this.Wing_label = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // Name_label
            // 
            resources.ApplyResources(this.Name_label, "Name_label");
            this.Name_label.Name = "Name_label";
            // 
            // Value_label
            // 
            resources.ApplyResources(this.Value_label, "Value_label");
            this.Value_label.ForeColor = System.Drawing.Color.DarkGreen;
            this.Value_label.Name = "Value_label";
            // 
            // Wing_label
            // 
            resources.ApplyResources(this.Wing_label, "Wing_label");
            this.Wing_label.ForeColor = System.Drawing.Color.DarkGreen;
            this.Wing_label.Name = "Wing_label";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.Wing_label);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // BigValueControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.Name_label);
            this.Controls.Add(this.Value_label);
            this.Name = "BigValueControl";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label Name_label;
        private System.Windows.Forms.Label Value_label;
        private System.Windows.Forms.Label Wing_label;
        private System.Windows.Forms.Panel panel1;
    }
}
