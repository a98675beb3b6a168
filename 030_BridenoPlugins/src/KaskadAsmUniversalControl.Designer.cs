namespace Brideno.Plugins
{
    partial class KaskadAsmUniversalControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ModulesON_OFF_button = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.Err_flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ModulesON_OFF_button
            // 
            this.ModulesON_OFF_button.Location = new System.Drawing.Point(0, 3);
            this.ModulesON_OFF_button.Name = "ModulesON_OFF_button";
            this.ModulesON_OFF_button.Size = new System.Drawing.Size(78, 49);
            this.ModulesON_OFF_button.TabIndex = 1;
            this.ModulesON_OFF_button.Text = "Отключение опроса модулей";
            this.ModulesON_OFF_button.UseVisualStyleBackColor = true;
            this.ModulesON_OFF_button.Click += new System.EventHandler(this.ModulesON_OFF_button_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.AutoSize = true;
            this.groupBox1.Controls.Add(this.Err_flowLayoutPanel);
            this.groupBox1.Location = new System.Drawing.Point(4, 58);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(102, 67);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Модули";
            // 
            // Err_flowLayoutPanel
            // 
            this.Err_flowLayoutPanel.AutoSize = true;
            this.Err_flowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.Err_flowLayoutPanel.Location = new System.Drawing.Point(6, 19);
            this.Err_flowLayoutPanel.Name = "Err_flowLayoutPanel";
            this.Err_flowLayoutPanel.Size = new System.Drawing.Size(90, 29);
            this.Err_flowLayoutPanel.TabIndex = 0;
            this.Err_flowLayoutPanel.WrapContents = false;
            // 
            // KaskadAsmUniversalControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.ModulesON_OFF_button);
            this.Name = "KaskadAsmUniversalControl";
            this.Size = new System.Drawing.Size(109, 133);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Button ModulesON_OFF_button;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.FlowLayoutPanel Err_flowLayoutPanel;
    }
}
