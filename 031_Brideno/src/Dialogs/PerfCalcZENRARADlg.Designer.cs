namespace Brideno.Dialogs
{
    partial class PerfCalcZENRARADlg
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.NumericUpDown UP_X_numericUpDown;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown DOWN_Y_numericUpDown;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown REP_F_numericUpDown;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown GK_N_numericUpDown;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.FlowLayoutPanel Modules_flowLayoutPanel;
        private System.Windows.Forms.Button Add_button;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.TextBox Calc_textBox;
        private System.Windows.Forms.Button Calc_button;
        private System.Windows.Forms.Button Export_button;
        private System.Windows.Forms.Button CopyToClipboard_button;
        private System.Windows.Forms.CheckBox GetGepth_checkBox;
        private System.Windows.Forms.Label Help_label;
        private System.Windows.Forms.Button ClearModules_button;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PerfCalcZENRARADlg));
            this.UP_X_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.DOWN_Y_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.REP_F_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.GK_N_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.Help_label = new System.Windows.Forms.Label();
            this.GetGepth_checkBox = new System.Windows.Forms.CheckBox();
            this.Calc_button = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.Modules_flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.Add_button = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.Calc_textBox = new System.Windows.Forms.TextBox();
            this.Export_button = new System.Windows.Forms.Button();
            this.CopyToClipboard_button = new System.Windows.Forms.Button();
            this.ClearModules_button = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.UP_X_numericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DOWN_Y_numericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.REP_F_numericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GK_N_numericUpDown)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // UP_X_numericUpDown
            // 
            this.UP_X_numericUpDown.DecimalPlaces = 2;
            this.UP_X_numericUpDown.Location = new System.Drawing.Point(184, 22);
            this.UP_X_numericUpDown.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.UP_X_numericUpDown.Name = "UP_X_numericUpDown";
            this.UP_X_numericUpDown.Size = new System.Drawing.Size(65, 20);
            this.UP_X_numericUpDown.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(177, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Подошва интервала перфорации ";
            // 
            // DOWN_Y_numericUpDown
            // 
            this.DOWN_Y_numericUpDown.DecimalPlaces = 2;
            this.DOWN_Y_numericUpDown.Location = new System.Drawing.Point(184, 56);
            this.DOWN_Y_numericUpDown.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.DOWN_Y_numericUpDown.Name = "DOWN_Y_numericUpDown";
            this.DOWN_Y_numericUpDown.Size = new System.Drawing.Size(65, 20);
            this.DOWN_Y_numericUpDown.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 58);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(168, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Кровля интервала перфорации ";
            // 
            // REP_F_numericUpDown
            // 
            this.REP_F_numericUpDown.DecimalPlaces = 2;
            this.REP_F_numericUpDown.Location = new System.Drawing.Point(184, 91);
            this.REP_F_numericUpDown.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.REP_F_numericUpDown.Name = "REP_F_numericUpDown";
            this.REP_F_numericUpDown.Size = new System.Drawing.Size(65, 20);
            this.REP_F_numericUpDown.TabIndex = 0;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 93);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(133, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "Глубина реперной метки";
            // 
            // GK_N_numericUpDown
            // 
            this.GK_N_numericUpDown.DecimalPlaces = 2;
            this.GK_N_numericUpDown.Location = new System.Drawing.Point(184, 166);
            this.GK_N_numericUpDown.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.GK_N_numericUpDown.Name = "GK_N_numericUpDown";
            this.GK_N_numericUpDown.Size = new System.Drawing.Size(65, 20);
            this.GK_N_numericUpDown.TabIndex = 0;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 168);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(125, 13);
            this.label4.TabIndex = 1;
            this.label4.Text = "Точка записи зонда ГК";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.Help_label);
            this.groupBox1.Controls.Add(this.GetGepth_checkBox);
            this.groupBox1.Controls.Add(this.Calc_button);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.UP_X_numericUpDown);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.GK_N_numericUpDown);
            this.groupBox1.Controls.Add(this.DOWN_Y_numericUpDown);
            this.groupBox1.Controls.Add(this.REP_F_numericUpDown);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(288, 276);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Глубины";
            // 
            // Help_label
            // 
            this.Help_label.AutoSize = true;
            this.Help_label.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.Help_label.Location = new System.Drawing.Point(6, 116);
            this.Help_label.Name = "Help_label";
            this.Help_label.Size = new System.Drawing.Size(273, 26);
            this.Help_label.TabIndex = 6;
            this.Help_label.Text = "* Укажите глубину на планшете с помощью курсора\r\n(двойной щелчок)";
            this.Help_label.Visible = false;
            // 
            // GetGepth_checkBox
            // 
            this.GetGepth_checkBox.Appearance = System.Windows.Forms.Appearance.Button;
            this.GetGepth_checkBox.AutoSize = true;
            this.GetGepth_checkBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.GetGepth_checkBox.Location = new System.Drawing.Point(257, 90);
            this.GetGepth_checkBox.Name = "GetGepth_checkBox";
            this.GetGepth_checkBox.Size = new System.Drawing.Size(21, 23);
            this.GetGepth_checkBox.TabIndex = 5;
            this.GetGepth_checkBox.Text = "*";
            this.GetGepth_checkBox.UseVisualStyleBackColor = true;
            this.GetGepth_checkBox.CheckedChanged += new System.EventHandler(this.GetGepth_checkBox_CheckedChanged);
            // 
            // Calc_button
            // 
            this.Calc_button.Location = new System.Drawing.Point(169, 231);
            this.Calc_button.Name = "Calc_button";
            this.Calc_button.Size = new System.Drawing.Size(80, 23);
            this.Calc_button.TabIndex = 2;
            this.Calc_button.Text = "Рассчитать";
            this.Calc_button.UseVisualStyleBackColor = true;
            this.Calc_button.Click += new System.EventHandler(this.Calc_button_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.ClearModules_button);
            this.groupBox2.Controls.Add(this.Modules_flowLayoutPanel);
            this.groupBox2.Controls.Add(this.Add_button);
            this.groupBox2.Location = new System.Drawing.Point(306, 12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(432, 275);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Компоновка";
            // 
            // Modules_flowLayoutPanel
            // 
            this.Modules_flowLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Modules_flowLayoutPanel.Location = new System.Drawing.Point(6, 58);
            this.Modules_flowLayoutPanel.Name = "Modules_flowLayoutPanel";
            this.Modules_flowLayoutPanel.Size = new System.Drawing.Size(420, 211);
            this.Modules_flowLayoutPanel.TabIndex = 1;
            // 
            // Add_button
            // 
            this.Add_button.Location = new System.Drawing.Point(6, 24);
            this.Add_button.Name = "Add_button";
            this.Add_button.Size = new System.Drawing.Size(128, 23);
            this.Add_button.TabIndex = 0;
            this.Add_button.Text = "Добавить модуль";
            this.Add_button.UseVisualStyleBackColor = true;
            this.Add_button.Click += new System.EventHandler(this.Add_button_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox3.Controls.Add(this.Calc_textBox);
            this.groupBox3.Location = new System.Drawing.Point(12, 291);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(726, 195);
            this.groupBox3.TabIndex = 4;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Расчет";
            // 
            // Calc_textBox
            // 
            this.Calc_textBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Calc_textBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.Calc_textBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Calc_textBox.Location = new System.Drawing.Point(9, 19);
            this.Calc_textBox.Multiline = true;
            this.Calc_textBox.Name = "Calc_textBox";
            this.Calc_textBox.ReadOnly = true;
            this.Calc_textBox.Size = new System.Drawing.Size(711, 170);
            this.Calc_textBox.TabIndex = 0;
            // 
            // Export_button
            // 
            this.Export_button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.Export_button.Location = new System.Drawing.Point(635, 492);
            this.Export_button.Name = "Export_button";
            this.Export_button.Size = new System.Drawing.Size(103, 23);
            this.Export_button.TabIndex = 5;
            this.Export_button.Text = "Экспорт в файл";
            this.Export_button.UseVisualStyleBackColor = true;
            this.Export_button.Click += new System.EventHandler(this.Export_button_Click);
            // 
            // CopyToClipboard_button
            // 
            this.CopyToClipboard_button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.CopyToClipboard_button.Location = new System.Drawing.Point(501, 492);
            this.CopyToClipboard_button.Name = "CopyToClipboard_button";
            this.CopyToClipboard_button.Size = new System.Drawing.Size(128, 23);
            this.CopyToClipboard_button.TabIndex = 5;
            this.CopyToClipboard_button.Text = "Копировать в буфер";
            this.CopyToClipboard_button.UseVisualStyleBackColor = true;
            this.CopyToClipboard_button.Click += new System.EventHandler(this.CopyToClipboard_button_Click);
            // 
            // ClearModules_button
            // 
            this.ClearModules_button.Location = new System.Drawing.Point(140, 24);
            this.ClearModules_button.Name = "ClearModules_button";
            this.ClearModules_button.Size = new System.Drawing.Size(95, 23);
            this.ClearModules_button.TabIndex = 2;
            this.ClearModules_button.Text = "Удалить все";
            this.ClearModules_button.UseVisualStyleBackColor = true;
            this.ClearModules_button.Click += new System.EventHandler(this.ClearModules_button_Click);
            // 
            // PerfCalcZENRARADlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(750, 527);
            this.Controls.Add(this.CopyToClipboard_button);
            this.Controls.Add(this.Export_button);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "PerfCalcZENRARADlg";
            this.Text = "Расчёт при ПВР";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PerfCalcZENRARADlg_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.UP_X_numericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DOWN_Y_numericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.REP_F_numericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GK_N_numericUpDown)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
