namespace Brideno.Plugins
{
    partial class ACMMonitorControl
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.lblSelected = new System.Windows.Forms.Label();
            this.btnChangeDir = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.ComboRow1 = new System.Windows.Forms.ComboBox();
            this.flowPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.label6 = new System.Windows.Forms.Label();
            this.ComboRow2 = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.ComboRow3 = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.ComboRow4 = new System.Windows.Forms.ComboBox();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.flowPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(140, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Main Folder Path";
            // 
            // lblSelected
            // 
            this.lblSelected.AutoSize = true;
            this.lblSelected.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblSelected.Location = new System.Drawing.Point(4, 15);
            this.lblSelected.MaximumSize = new System.Drawing.Size(140, 0);
            this.lblSelected.Name = "lblSelected";
            this.lblSelected.Size = new System.Drawing.Size(15, 13);
            this.lblSelected.TabIndex = 1;
            this.lblSelected.Text = "...";
            // 
            // btnChangeDir
            // 
            this.btnChangeDir.Location = new System.Drawing.Point(6, 57);
            this.btnChangeDir.Name = "btnChangeDir";
            this.btnChangeDir.Size = new System.Drawing.Size(108, 23);
            this.btnChangeDir.TabIndex = 2;
            this.btnChangeDir.Text = "Change Main Folder";
            this.btnChangeDir.UseVisualStyleBackColor = true;
            this.btnChangeDir.Click += new System.EventHandler(this.OnChooseDir);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(3, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(54, 13);
            this.label5.TabIndex = 3;
            this.label5.Text = "Row #1";
            // 
            // ComboRow1
            // 
            this.ComboRow1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboRow1.FormattingEnabled = true;
            this.ComboRow1.Location = new System.Drawing.Point(3, 16);
            this.ComboRow1.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
            this.ComboRow1.Name = "ComboRow1";
            this.ComboRow1.Size = new System.Drawing.Size(121, 21);
            this.ComboRow1.TabIndex = 4;
            // 
            // flowPanel
            // 
            this.flowPanel.Controls.Add(this.label5);
            this.flowPanel.Controls.Add(this.ComboRow1);
            this.flowPanel.Controls.Add(this.label6);
            this.flowPanel.Controls.Add(this.ComboRow2);
            this.flowPanel.Controls.Add(this.label7);
            this.flowPanel.Controls.Add(this.ComboRow3);
            this.flowPanel.Controls.Add(this.label8);
            this.flowPanel.Controls.Add(this.ComboRow4);
            this.flowPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowPanel.Location = new System.Drawing.Point(6, 96);
            this.flowPanel.Name = "flowPanel";
            this.flowPanel.Size = new System.Drawing.Size(137, 186);
            this.flowPanel.TabIndex = 5;
            this.flowPanel.WrapContents = false;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(3, 47);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(54, 13);
            this.label6.TabIndex = 5;
            this.label6.Text = "Row #2";
            // 
            // ComboRow2
            // 
            this.ComboRow2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboRow2.FormattingEnabled = true;
            this.ComboRow2.Location = new System.Drawing.Point(3, 63);
            this.ComboRow2.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
            this.ComboRow2.Name = "ComboRow2";
            this.ComboRow2.Size = new System.Drawing.Size(121, 21);
            this.ComboRow2.TabIndex = 6;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(3, 94);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(54, 13);
            this.label7.TabIndex = 7;
            this.label7.Text = "Row #3";
            // 
            // ComboRow3
            // 
            this.ComboRow3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboRow3.FormattingEnabled = true;
            this.ComboRow3.Location = new System.Drawing.Point(3, 110);
            this.ComboRow3.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
            this.ComboRow3.Name = "ComboRow3";
            this.ComboRow3.Size = new System.Drawing.Size(121, 21);
            this.ComboRow3.TabIndex = 8;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(3, 141);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(54, 13);
            this.label8.TabIndex = 9;
            this.label8.Text = "Row #4";
            // 
            // ComboRow4
            // 
            this.ComboRow4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboRow4.FormattingEnabled = true;
            this.ComboRow4.Location = new System.Drawing.Point(3, 157);
            this.ComboRow4.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
            this.ComboRow4.Name = "ComboRow4";
            this.ComboRow4.Size = new System.Drawing.Size(121, 21);
            this.ComboRow4.TabIndex = 10;
            // 
            // btnRefresh
            // 
            this.btnRefresh.Location = new System.Drawing.Point(6, 287);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(124, 23);
            this.btnRefresh.TabIndex = 6;
            this.btnRefresh.Text = "Refresh Files List";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.OnRefreshDir);
            // 
            // ACMMonitorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.flowPanel);
            this.Controls.Add(this.btnChangeDir);
            this.Controls.Add(this.lblSelected);
            this.Controls.Add(this.label1);
            this.Name = "ACMMonitorControl";
            this.Size = new System.Drawing.Size(150, 328);
            this.Tag = "0";
            this.flowPanel.ResumeLayout(false);
            this.flowPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblSelected;
        private System.Windows.Forms.Button btnChangeDir;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox ComboRow1;
        private System.Windows.Forms.FlowLayoutPanel flowPanel;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox ComboRow2;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox ComboRow3;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ComboBox ComboRow4;
        private System.Windows.Forms.Button btnRefresh;
    }
}
