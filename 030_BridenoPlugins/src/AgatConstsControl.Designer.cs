namespace Brideno.Plugins
{
    partial class AgatConstsControl
    {
        ///<summary>
        ///Variables required for the designer.
        ///</summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button bt_start;
        public System.Windows.Forms.Label Status_label;
        private System.Windows.Forms.ProgressBar pb_progress;
        private System.Windows.Forms.Button bt_stop;

        private void InitializeComponent()
        {
            this.bt_start = new System.Windows.Forms.Button();
            this.Status_label = new System.Windows.Forms.Label();
            this.pb_progress = new System.Windows.Forms.ProgressBar();
            this.bt_stop = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // pb_progress
            // 
            this.pb_progress.Location = new System.Drawing.Point(0, 31);
            this.pb_progress.Name = "pb_progress";
            this.pb_progress.Size = new System.Drawing.Size(102, 23);
            this.pb_progress.TabIndex = 2;
            // 
            // Status_label
            // 
            this.Status_label.AutoSize = true;
            this.Status_label.Location = new System.Drawing.Point(3, 57);
            this.Status_label.Name = "Считано констант:";
            this.Status_label.Size = new System.Drawing.Size(16, 13);
            this.Status_label.TabIndex = 1;
            this.Status_label.Text = "0";
            // 
            // bt_start
            // 
            this.bt_start.Location = new System.Drawing.Point(0, 3);
            this.bt_start.Name = "Старт";
            this.bt_start.Size = new System.Drawing.Size(101, 23);
            this.bt_start.TabIndex = 0;
            this.bt_start.Text = "Старт";
            this.bt_start.UseVisualStyleBackColor = true;
            this.bt_start.Click += new System.EventHandler(this.bt_start_Click);
            // 
            // bt_stop
            // 
            this.bt_stop.Location = new System.Drawing.Point(0, 81);
            this.bt_stop.Name = "Стоп";
            this.bt_stop.Size = new System.Drawing.Size(63, 23);
            this.bt_stop.TabIndex = 3;
            this.bt_stop.Text = "Стоп";
            this.bt_stop.UseVisualStyleBackColor = true;
            this.bt_stop.Visible = false;
            this.bt_stop.Click += new System.EventHandler(this.bt_stop_Click);
            // AgatConstsControl
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.bt_stop);
            this.Controls.Add(this.pb_progress);
            this.Controls.Add(this.Status_label);
            this.Controls.Add(this.bt_start);
            this.Name = "AgatConstsControl";
            this.Size = new System.Drawing.Size(102, 107);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
