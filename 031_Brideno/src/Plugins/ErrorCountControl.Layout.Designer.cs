namespace Brideno.Plugins
{
    partial class ErrorCountControl
    {
        #region Component Designer generated code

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

        private void InitializeComponent()
        {
            this.groupBox = new System.Windows.Forms.GroupBox();
            this.Count_label = new System.Windows.Forms.Label();
            this.Error_label = new System.Windows.Forms.Label();
            this.groupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox
            // 
            this.groupBox.Controls.Add(this.Count_label);
            this.groupBox.Controls.Add(this.Error_label);
            this.groupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox.Location = new System.Drawing.Point(0, 0);
            this.groupBox.Name = "groupBox";
            this.groupBox.Size = new System.Drawing.Size(151, 60);
            this.groupBox.TabIndex = 0;
            this.groupBox.TabStop = false;
            // 
            // Count_label
            // 
            this.Count_label.AutoSize = true;
            this.Count_label.Location = new System.Drawing.Point(4, 39);
            this.Count_label.Name = "Count_label";
            this.Count_label.Size = new System.Drawing.Size(89, 13);
            this.Count_label.TabIndex = 1;
            this.Count_label.Text = "Счётчик циклов:";
            // 
            // Error_label
            // 
            this.Error_label.AutoSize = true;
            this.Error_label.Location = new System.Drawing.Point(4, 15);
            this.Error_label.Name = "Error_label";
            this.Error_label.Size = new System.Drawing.Size(91, 13);
            this.Error_label.TabIndex = 0;
            this.Error_label.Text = "Счётчик ошибок:";
            // 
            // ErrorCountControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox);
            this.Name = "ErrorCountControl";
            this.Size = new System.Drawing.Size(151, 60);
            this.groupBox.ResumeLayout(false);
            this.groupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
