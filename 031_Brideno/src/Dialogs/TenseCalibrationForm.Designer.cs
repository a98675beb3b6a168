namespace Brideno.Dialogs
{
    partial class TenseCalibrationForm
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
            this.Calc_button = new System.Windows.Forms.Button();
            this.Save_button = new System.Windows.Forms.Button();
            this.Res_label = new System.Windows.Forms.Label();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // Calc_button
            // 
            this.Calc_button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Calc_button.Location = new System.Drawing.Point(294, 203);
            this.Calc_button.Name = "Calc_button";
            this.Calc_button.Size = new System.Drawing.Size(75, 23);
            this.Calc_button.TabIndex = 8;
            this.Calc_button.Text = "Рассчитать";
            this.Calc_button.UseVisualStyleBackColor = true;
            this.Calc_button.Click += new System.EventHandler(this.Apply_button_Click);
            // 
            // Save_button
            // 
            this.Save_button.Enabled = false;
            this.Save_button.Location = new System.Drawing.Point(294, 243);
            this.Save_button.Name = "Save_button";
            this.Save_button.Size = new System.Drawing.Size(75, 23);
            this.Save_button.TabIndex = 9;
            this.Save_button.Text = "Сохранить";
            this.Save_button.UseVisualStyleBackColor = true;
            this.Save_button.Click += new System.EventHandler(this.Save_button_Click);
            // 
            // Res_label
            // 
            this.Res_label.AutoSize = true;
            this.Res_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Res_label.Location = new System.Drawing.Point(12, 208);
            this.Res_label.Name = "Res_label";
            this.Res_label.Size = new System.Drawing.Size(78, 20);
            this.Res_label.TabIndex = 10;
            this.Res_label.Text = "A * x + B";
            // 
            // dataGridView
            // 
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Location = new System.Drawing.Point(12, 12);
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.Size = new System.Drawing.Size(357, 185);
            this.dataGridView.TabIndex = 11;
            this.dataGridView.VirtualMode = true;
            this.dataGridView.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dataGridView_CellValueNeeded);
            this.dataGridView.CellValuePushed += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dataGridView_CellValuePushed);
            // 
            // TenseCalibrationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(376, 272);
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.Res_label);
            this.Controls.Add(this.Save_button);
            this.Controls.Add(this.Calc_button);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TenseCalibrationForm";
            this.Text = "Калибровка натяжения";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button Calc_button;
        private System.Windows.Forms.Button Save_button;
        private System.Windows.Forms.Label Res_label;
        private System.Windows.Forms.DataGridView dataGridView;
    }
}
