namespace Brideno.Controls.Registration
{
    partial class TaskElementControl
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
            this.OK_label = new System.Windows.Forms.Label();
            this.Status_label = new System.Windows.Forms.Label();
            this.Open_button = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // OK_label
            // 
            this.OK_label.Font = new System.Drawing.Font("Wingdings 2", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.OK_label.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.OK_label.Location = new System.Drawing.Point(46, 3);
            this.OK_label.Name = "OK_label";
            this.OK_label.Size = new System.Drawing.Size(36, 26);
            this.OK_label.TabIndex = 1;
            this.OK_label.Text = "\uF050";
            this.OK_label.Click += new System.EventHandler(this.OK_label_Click);
            // 
            // Status_label
            // 
            this.Status_label.AutoSize = true;
            this.Status_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Status_label.Location = new System.Drawing.Point(76, 7);
            this.Status_label.Name = "Status_label";
            this.Status_label.Size = new System.Drawing.Size(51, 16);
            this.Status_label.TabIndex = 2;
            this.Status_label.Text = "Status";
            // 
            // Open_button
            // 
            this.Open_button.Font = new System.Drawing.Font("Wingdings", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.Open_button.Location = new System.Drawing.Point(3, 3);
            this.Open_button.Name = "Open_button";
            this.Open_button.Size = new System.Drawing.Size(43, 26);
            this.Open_button.TabIndex = 0;
            this.Open_button.UseVisualStyleBackColor = true;
            this.Open_button.Click += new System.EventHandler(this.Open_button_Click);
            // 
            // TaskElementControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Status_label);
            this.Controls.Add(this.OK_label);
            this.Controls.Add(this.Open_button);
            this.Name = "TaskElementControl";
            this.Size = new System.Drawing.Size(166, 32);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button Open_button;
        private System.Windows.Forms.Label OK_label;
        private System.Windows.Forms.Label Status_label;
    }
}
