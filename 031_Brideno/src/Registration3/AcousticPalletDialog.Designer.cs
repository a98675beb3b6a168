namespace Registration3
{
    partial class AcousticPalletDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AcousticPalletDialog));
            this.Intervals_flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.Open_button = new System.Windows.Forms.Button();
            this.SaveAs_button = new System.Windows.Forms.Button();
            this.newInterval_groupBox = new System.Windows.Forms.GroupBox();
            this.Add__button = new System.Windows.Forms.Button();
            this.Current_colorSelectButton = new Registration3.ColorSelectButton();
            this.Save_button = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.ApplyMinMax_button = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.Max_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.Min_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.newInterval_groupBox.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Max_numericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Min_numericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // Intervals_flowLayoutPanel
            // 
            resources.ApplyResources(this.Intervals_flowLayoutPanel, "Intervals_flowLayoutPanel");
            this.Intervals_flowLayoutPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Intervals_flowLayoutPanel.Name = "Intervals_flowLayoutPanel";
            // 
            // Open_button
            // 
            resources.ApplyResources(this.Open_button, "Open_button");
            this.Open_button.Name = "Open_button";
            this.Open_button.UseVisualStyleBackColor = true;
            this.Open_button.Click += new System.EventHandler(this.Open_button_Click);
            // 
            // SaveAs_button
            // 
            resources.ApplyResources(this.SaveAs_button, "SaveAs_button");
            this.SaveAs_button.Name = "SaveAs_button";
            this.SaveAs_button.UseVisualStyleBackColor = true;
            this.SaveAs_button.Click += new System.EventHandler(this.SaveAs_button_Click);
            // 
            // newInterval_groupBox
            // 
            this.newInterval_groupBox.Controls.Add(this.Add__button);
            this.newInterval_groupBox.Controls.Add(this.Current_colorSelectButton);
            resources.ApplyResources(this.newInterval_groupBox, "newInterval_groupBox");
            this.newInterval_groupBox.Name = "newInterval_groupBox";
            this.newInterval_groupBox.TabStop = false;
            // 
            // Add__button
            // 
            resources.ApplyResources(this.Add__button, "Add__button");
            this.Add__button.Name = "Add__button";
            this.Add__button.UseVisualStyleBackColor = true;
            this.Add__button.Click += new System.EventHandler(this.Add_button_Click);
            // 
            // Current_colorSelectButton
            // 
            this.Current_colorSelectButton.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Current_colorSelectButton.CurrentColor = System.Drawing.Color.White;
            resources.ApplyResources(this.Current_colorSelectButton, "Current_colorSelectButton");
            this.Current_colorSelectButton.Name = "Current_colorSelectButton";
            this.Current_colorSelectButton.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // Save_button
            // 
            resources.ApplyResources(this.Save_button, "Save_button");
            this.Save_button.Name = "Save_button";
            this.Save_button.UseVisualStyleBackColor = true;
            this.Save_button.Click += new System.EventHandler(this.Save_button_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.ApplyMinMax_button);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.Max_numericUpDown);
            this.groupBox1.Controls.Add(this.Min_numericUpDown);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // ApplyMinMax_button
            // 
            resources.ApplyResources(this.ApplyMinMax_button, "ApplyMinMax_button");
            this.ApplyMinMax_button.Name = "ApplyMinMax_button";
            this.ApplyMinMax_button.UseVisualStyleBackColor = true;
            this.ApplyMinMax_button.Click += new System.EventHandler(this.ApplyMinMax_button_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // Max_numericUpDown
            // 
            resources.ApplyResources(this.Max_numericUpDown, "Max_numericUpDown");
            this.Max_numericUpDown.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.Max_numericUpDown.Name = "Max_numericUpDown";
            // 
            // Min_numericUpDown
            // 
            resources.ApplyResources(this.Min_numericUpDown, "Min_numericUpDown");
            this.Min_numericUpDown.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.Min_numericUpDown.Minimum = new decimal(new int[] {
            65535,
            0,
            0,
            -2147483648});
            this.Min_numericUpDown.Name = "Min_numericUpDown";
            // 
            // AcousticPalletDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.newInterval_groupBox);
            this.Controls.Add(this.Save_button);
            this.Controls.Add(this.SaveAs_button);
            this.Controls.Add(this.Open_button);
            this.Controls.Add(this.Intervals_flowLayoutPanel);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "AcousticPalletDialog";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AcousticPalletDialog_FormClosing);
            this.newInterval_groupBox.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Max_numericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Min_numericUpDown)).EndInit();
            this.ResumeLayout(false);

        }

        private ColorSelectButton Current_colorSelectButton;
        private System.Windows.Forms.FlowLayoutPanel Intervals_flowLayoutPanel;
        private System.Windows.Forms.Button Open_button;
        private System.Windows.Forms.Button SaveAs_button;
        private System.Windows.Forms.GroupBox newInterval_groupBox;
        private System.Windows.Forms.Button Add__button;
        private System.Windows.Forms.Button Save_button;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button ApplyMinMax_button;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown Max_numericUpDown;
        private System.Windows.Forms.NumericUpDown Min_numericUpDown;
    }
}
