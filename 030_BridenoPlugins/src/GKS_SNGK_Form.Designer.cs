namespace Brideno.Plugins
{
    partial class GKS_SNGK_Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label ModeValue_label;
        private System.Windows.Forms.Label Mode_label;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        void InitializeComponent()
        {
            this.ModeValue_label = new System.Windows.Forms.Label();
            this.Mode_label = new System.Windows.Forms.Label();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Nakopl_numericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Porog1_trackBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Gain1_trackBar)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Koef_numericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GainStep_numericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Text = "";
            // 
            // Porog1_trackBar
            // 
            this.Porog1_trackBar.Maximum = 255;
            this.Porog1_trackBar.Minimum = 30;
            this.Porog1_trackBar.TickFrequency = 10;
            this.Porog1_trackBar.Value = 30;
            this.Porog1_trackBar.Visible = false;
            // 
            // label1
            // 
            this.label1.Text = "Vulcan Plus";
            this.label1.Visible = false;
            // 
            // Gain1_trackBar
            // 
            this.Gain1_trackBar.Location = new System.Drawing.Point(22, 205);
            this.Gain1_trackBar.Maximum = 4095;
            this.Gain1_trackBar.Minimum = 1;
            this.Gain1_trackBar.SmallChange = 10;
            this.Gain1_trackBar.TickFrequency = 200;
            this.Gain1_trackBar.Value = 1;
            // 
            // label7
            // 
            this.label7.Text = "GattV";
            // 
            // groupBox1
            // 
            this.groupBox1.Visible = true;
            // 
            // Gain_label
            // 
            this.Gain_label.Location = new System.Drawing.Point(25, 336);
            this.Gain_label.Size = new System.Drawing.Size(22, 13);
            this.Gain_label.Text = "Gain";
            this.Gain_label.Visible = true;
            // 
            // Porog_label
            // 
            this.Porog_label.Size = new System.Drawing.Size(22, 13);
            this.Porog_label.Text = "Por.";
            this.Porog_label.Visible = false;
            // 
            // GainStep_numericUpDown
            // 
            this.GainStep_numericUpDown.DecimalPlaces = 0;
            this.GainStep_numericUpDown.Increment = new decimal(new int[] { 10, 0, 0, 0 });
            this.GainStep_numericUpDown.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.GainStep_numericUpDown.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
            this.GainStep_numericUpDown.Value = new decimal(new int[] { 10, 0, 0, 0 });
            // 
            // ModeValue_label
            // 
            this.ModeValue_label.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.ModeValue_label.AutoSize = true;
            this.ModeValue_label.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ModeValue_label.Location = new System.Drawing.Point(610, 413);
            this.ModeValue_label.Name = "ModeValue_label";
            this.ModeValue_label.Size = new System.Drawing.Size(15, 13);
            this.ModeValue_label.TabIndex = 30;
            this.ModeValue_label.Text = "";
            // 
            // Mode_label
            // 
            this.Mode_label.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.Mode_label.AutoSize = true;
            this.Mode_label.Location = new System.Drawing.Point(610, 398);
            this.Mode_label.Name = "Mode_label";
            this.Mode_label.Size = new System.Drawing.Size(44, 13);
            this.Mode_label.TabIndex = 31;
            this.Mode_label.Text = "Режим:";
            // 
            // GKS_SNGK_Form
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 559);
            this.Controls.Add(this.Mode_label);
            this.Controls.Add(this.ModeValue_label);
            this.Name = "GKS_SNGK_Form";
            this.Text = "GKS_SNGK_Form";
            this.Controls.SetChildIndex(this.Cursor_label, 0);
            this.Controls.SetChildIndex(this.GraphControl, 0);
            this.Controls.SetChildIndex(this.groupBox3, 0);
            this.Controls.SetChildIndex(this.Windows_groupBox, 0);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.tabControl, 0);
            this.Controls.SetChildIndex(this.ClearSelections_button, 0);
            this.Controls.SetChildIndex(this.groupBox2, 0);
            this.Controls.SetChildIndex(this.ModeValue_label, 0);
            this.Controls.SetChildIndex(this.Mode_label, 0);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Nakopl_numericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Porog1_trackBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Gain1_trackBar)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Koef_numericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GainStep_numericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
