namespace seltenia
{
    partial class horizontal_form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.modules_tab_control = new System.Windows.Forms.TabControl();
            this.muduls_ = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.mess_textBox = new System.Windows.Forms.TextBox();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.modules_tab_control.SuspendLayout();
            this.SuspendLayout();
            // 
            // modules_tab_control
            // 
            this.modules_tab_control.Controls.Add(this.muduls_);
            this.modules_tab_control.Controls.Add(this.tabPage2);
            this.modules_tab_control.Controls.Add(this.tabPage3);
            this.modules_tab_control.Controls.Add(this.tabPage4);
            this.modules_tab_control.Controls.Add(this.tabPage5);
            this.modules_tab_control.Dock = System.Windows.Forms.DockStyle.Fill;
            this.modules_tab_control.Location = new System.Drawing.Point(0, 0);
            this.modules_tab_control.Name = "modules_tab_control";
            this.modules_tab_control.SelectedIndex = 0;
            this.modules_tab_control.Size = new System.Drawing.Size(623, 627);
            this.modules_tab_control.TabIndex = 0;
            this.modules_tab_control.Selected += new System.Windows.Forms.TabControlEventHandler(this.modules_tab_control_Selected);
            this.modules_tab_control.PaddingChanged += new System.EventHandler(this.modules_tab_control_PaddingChanged);
            this.modules_tab_control.TabIndexChanged += new System.EventHandler(this.modules_tab_control_TabIndexChanged);
            this.modules_tab_control.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // muduls_
            // 
            this.muduls_.ForeColor = System.Drawing.SystemColors.ControlText;
            this.muduls_.Location = new System.Drawing.Point(4, 22);
            this.muduls_.Name = "muduls_";
            this.muduls_.Padding = new System.Windows.Forms.Padding(3);
            this.muduls_.Size = new System.Drawing.Size(615, 601);
            this.muduls_.TabIndex = 0;
            this.muduls_.Text = "Модуль1";
            this.muduls_.UseVisualStyleBackColor = true;
            this.muduls_.Click += new System.EventHandler(this.tabPage1_Click);
            // 
            // tabPage2
            // 
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(615, 601);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Модуль2";
            this.tabPage2.UseVisualStyleBackColor = true;
            this.tabPage2.Click += new System.EventHandler(this.tabPage2_Click);
            // 
            // tabPage3
            // 
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(615, 601);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Модуль3";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // tabPage4
            // 
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage4.Size = new System.Drawing.Size(615, 601);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "Модуль4";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // tabPage5
            // 
            this.tabPage5.Location = new System.Drawing.Point(4, 22);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage5.Size = new System.Drawing.Size(615, 601);
            this.tabPage5.TabIndex = 4;
            this.tabPage5.Text = "Модуль5";
            this.tabPage5.UseVisualStyleBackColor = true;
            // 
            // mess_textBox
            // 
            this.mess_textBox.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.mess_textBox.Location = new System.Drawing.Point(0, 509);
            this.mess_textBox.Multiline = true;
            this.mess_textBox.Name = "mess_textBox";
            this.mess_textBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.mess_textBox.Size = new System.Drawing.Size(623, 118);
            this.mess_textBox.TabIndex = 1;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            this.openFileDialog1.FileOk += new System.ComponentModel.CancelEventHandler(this.openFileDialog1_FileOk);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
            // 
            // horizontal_form
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(623, 627);
            this.Controls.Add(this.mess_textBox);
            this.Controls.Add(this.modules_tab_control);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "horizontal_form";
            this.Text = "АГС \"Горизонталь\" (ЗАО НПФ Сигма г.Уфа)";
            this.Load += new System.EventHandler(this.horizontal_form_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.horizontal_form_FormClosed);
            this.modules_tab_control.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TabControl modules_tab_control;
        private System.Windows.Forms.TabPage muduls_;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.TabPage tabPage5;
        private System.Windows.Forms.TextBox mess_textBox;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
    }
}
