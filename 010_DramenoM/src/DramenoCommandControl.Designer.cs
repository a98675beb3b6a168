namespace DramenoM
{
    partial class DramenoCommandControl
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
            this.Set_button = new System.Windows.Forms.Button();
            this.groupBox = new System.Windows.Forms.GroupBox();
            this.Main_flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.Val_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.Cmd_panel = new System.Windows.Forms.Panel();
            this.NamedComands_flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.groupBox.SuspendLayout();
            this.Main_flowLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Val_numericUpDown)).BeginInit();
            this.Cmd_panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // Set_button
            // 
            this.Set_button.Location = new System.Drawing.Point(74, 0);
            this.Set_button.Name = "Set_button";
            this.Set_button.Size = new System.Drawing.Size(85, 23);
            this.Set_button.TabIndex = 0;
            this.Set_button.Text = "Установить";
            this.Set_button.UseVisualStyleBackColor = true;
            this.Set_button.Click += new System.EventHandler(this.Set_button_Click);
            // 
            // groupBox
            // 
            this.groupBox.AutoSize = true;
            this.groupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.groupBox.Controls.Add(this.Main_flowLayoutPanel);
            this.groupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox.Location = new System.Drawing.Point(0, 0);
            this.groupBox.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.groupBox.Name = "groupBox";
            this.groupBox.Padding = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.groupBox.Size = new System.Drawing.Size(181, 64);
            this.groupBox.TabIndex = 1;
            this.groupBox.TabStop = false;
            this.groupBox.Text = "Cmd name";
            this.groupBox.Enter += new System.EventHandler(this.groupBox_Enter);
            // 
            // Main_flowLayoutPanel
            // 
            this.Main_flowLayoutPanel.AutoSize = true;
            this.Main_flowLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Main_flowLayoutPanel.Controls.Add(this.Cmd_panel);
            this.Main_flowLayoutPanel.Controls.Add(this.NamedComands_flowLayoutPanel);
            this.Main_flowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.Main_flowLayoutPanel.Location = new System.Drawing.Point(6, 19);
            this.Main_flowLayoutPanel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.Main_flowLayoutPanel.Name = "Main_flowLayoutPanel";
            this.Main_flowLayoutPanel.Size = new System.Drawing.Size(169, 32);
            this.Main_flowLayoutPanel.TabIndex = 1;
            this.Main_flowLayoutPanel.WrapContents = false;
            // 
            // Val_numericUpDown
            // 
            this.Val_numericUpDown.Location = new System.Drawing.Point(3, 3);
            this.Val_numericUpDown.Name = "Val_numericUpDown";
            this.Val_numericUpDown.Size = new System.Drawing.Size(65, 20);
            this.Val_numericUpDown.TabIndex = 1;
            // 
            // Cmd_panel
            // 
            this.Cmd_panel.Controls.Add(this.Val_numericUpDown);
            this.Cmd_panel.Controls.Add(this.Set_button);
            this.Cmd_panel.Location = new System.Drawing.Point(3, 3);
            this.Cmd_panel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.Cmd_panel.Name = "Cmd_panel";
            this.Cmd_panel.Size = new System.Drawing.Size(163, 29);
            this.Cmd_panel.TabIndex = 2;
            // 
            // NamedComands_flowLayoutPanel
            // 
            this.NamedComands_flowLayoutPanel.AutoSize = true;
            this.NamedComands_flowLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.NamedComands_flowLayoutPanel.Location = new System.Drawing.Point(3, 32);
            this.NamedComands_flowLayoutPanel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.NamedComands_flowLayoutPanel.Name = "NamedComands_flowLayoutPanel";
            this.NamedComands_flowLayoutPanel.Size = new System.Drawing.Size(0, 0);
            this.NamedComands_flowLayoutPanel.TabIndex = 3;
            // 
            // DramenoCommandControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.groupBox);
            this.Name = "DramenoCommandControl";
            this.Size = new System.Drawing.Size(181, 64);
            this.groupBox.ResumeLayout(false);
            this.groupBox.PerformLayout();
            this.Main_flowLayoutPanel.ResumeLayout(false);
            this.Main_flowLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Val_numericUpDown)).EndInit();
            this.Cmd_panel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Button Set_button;
        private System.Windows.Forms.GroupBox groupBox;
        private System.Windows.Forms.FlowLayoutPanel Main_flowLayoutPanel;
        private System.Windows.Forms.NumericUpDown Val_numericUpDown;
        private System.Windows.Forms.Panel Cmd_panel;
        private System.Windows.Forms.FlowLayoutPanel NamedComands_flowLayoutPanel;
    }
}
