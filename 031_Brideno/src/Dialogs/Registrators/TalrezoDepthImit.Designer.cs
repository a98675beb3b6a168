namespace Brideno.Dialogs.Registrators
{
    partial class TalrezoDepthImit
    {
        /// <summary>
        /// Контейнер компонентов
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Освобождение ресурсов
        /// </summary>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TalrezoDepthImit));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.Wing_label = new System.Windows.Forms.Label();
            this.Down_radioButton = new System.Windows.Forms.RadioButton();
            this.Up_radioButton = new System.Windows.Forms.RadioButton();
            this.Set_button = new System.Windows.Forms.Button();
            this.Speed_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.Speed_label = new System.Windows.Forms.Label();
            this.MM_checkBox = new System.Windows.Forms.CheckBox();
            this.Nabeg_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.SensorType_comboBox = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.ImmImpCount_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.ImpPerMCount_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Speed_numericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Nabeg_numericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ImmImpCount_numericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ImpPerMCount_numericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.Wing_label);
            this.groupBox1.Controls.Add(this.Down_radioButton);
            this.groupBox1.Controls.Add(this.Up_radioButton);
            this.groupBox1.Location = new System.Drawing.Point(44, 57);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(108, 67);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Направление";
            // 
            // Wing_label
            // 
            this.Wing_label.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Wing_label.AutoSize = true;
            this.Wing_label.Font = new System.Drawing.Font("Wingdings", 27.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.Wing_label.ForeColor = System.Drawing.Color.DarkGreen;
            this.Wing_label.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Wing_label.Location = new System.Drawing.Point(55, 16);
            this.Wing_label.Name = "Wing_label";
            this.Wing_label.Size = new System.Drawing.Size(49, 41);
            this.Wing_label.TabIndex = 2;
            this.Wing_label.Text = "\uf0f1";
            // 
            // Down_radioButton
            // 
            this.Down_radioButton.AutoSize = true;
            this.Down_radioButton.Location = new System.Drawing.Point(6, 42);
            this.Down_radioButton.Name = "Down_radioButton";
            this.Down_radioButton.Size = new System.Drawing.Size(50, 17);
            this.Down_radioButton.TabIndex = 4;
            this.Down_radioButton.TabStop = true;
            this.Down_radioButton.Text = "Вниз";
            this.Down_radioButton.UseVisualStyleBackColor = true;
            this.Down_radioButton.CheckedChanged += new System.EventHandler(this.Up_radioButton_CheckedChanged);
            // 
            // Up_radioButton
            // 
            this.Up_radioButton.AutoSize = true;
            this.Up_radioButton.Checked = true;
            this.Up_radioButton.Location = new System.Drawing.Point(6, 19);
            this.Up_radioButton.Name = "Up_radioButton";
            this.Up_radioButton.Size = new System.Drawing.Size(55, 17);
            this.Up_radioButton.TabIndex = 3;
            this.Up_radioButton.TabStop = true;
            this.Up_radioButton.Text = "Вверх";
            this.Up_radioButton.UseVisualStyleBackColor = true;
            this.Up_radioButton.CheckedChanged += new System.EventHandler(this.Up_radioButton_CheckedChanged);
            // 
            // Set_button
            // 
            this.Set_button.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Set_button.Location = new System.Drawing.Point(44, 419);
            this.Set_button.Name = "Set_button";
            this.Set_button.Size = new System.Drawing.Size(104, 30);
            this.Set_button.TabIndex = 10;
            this.Set_button.Text = "Установить";
            this.Set_button.UseVisualStyleBackColor = true;
            this.Set_button.Click += new System.EventHandler(this.Set_button_Click);
            // 
            // Speed_numericUpDown
            // 
            this.Speed_numericUpDown.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Speed_numericUpDown.Increment = new decimal(new int[] { 100, 0, 0, 0 });
            this.Speed_numericUpDown.Location = new System.Drawing.Point(44, 25);
            this.Speed_numericUpDown.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.Speed_numericUpDown.Name = "Speed_numericUpDown";
            this.Speed_numericUpDown.Size = new System.Drawing.Size(108, 26);
            this.Speed_numericUpDown.TabIndex = 1;
            this.Speed_numericUpDown.ValueChanged += new System.EventHandler(this.Speed_numericUpDown_ValueChanged);
            // 
            // Speed_label
            // 
            this.Speed_label.AutoSize = true;
            this.Speed_label.Location = new System.Drawing.Point(41, 9);
            this.Speed_label.Name = "Speed_label";
            this.Speed_label.Size = new System.Drawing.Size(79, 13);
            this.Speed_label.TabIndex = 15;
            this.Speed_label.Text = "Скорость, м/ч";
            // 
            // MM_checkBox
            // 
            this.MM_checkBox.AutoSize = true;
            this.MM_checkBox.Location = new System.Drawing.Point(44, 139);
            this.MM_checkBox.Name = "MM_checkBox";
            this.MM_checkBox.Size = new System.Drawing.Size(117, 17);
            this.MM_checkBox.TabIndex = 5;
            this.MM_checkBox.Text = "Магнитные метки";
            this.MM_checkBox.UseVisualStyleBackColor = true;
            this.MM_checkBox.CheckedChanged += new System.EventHandler(this.MM_checkBox_CheckedChanged);
            // 
            // Nabeg_numericUpDown
            // 
            this.Nabeg_numericUpDown.Location = new System.Drawing.Point(44, 187);
            this.Nabeg_numericUpDown.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            this.Nabeg_numericUpDown.Minimum = new decimal(new int[] { 999, 0, 0, -2147483648 });
            this.Nabeg_numericUpDown.Name = "Nabeg_numericUpDown";
            this.Nabeg_numericUpDown.Size = new System.Drawing.Size(79, 20);
            this.Nabeg_numericUpDown.TabIndex = 6;
            this.Nabeg_numericUpDown.ValueChanged += new System.EventHandler(this.Nabeg_numericUpDown_ValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(41, 171);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(79, 13);
            this.label1.TabIndex = 18;
            this.label1.Text = "Набег ММ, см";
            // 
            // SensorType_comboBox
            // 
            this.SensorType_comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.SensorType_comboBox.FormattingEnabled = true;
            this.SensorType_comboBox.Items.AddRange(new object[] {
            "ДШК",
            "Энкодер"});
            this.SensorType_comboBox.Location = new System.Drawing.Point(44, 239);
            this.SensorType_comboBox.Name = "SensorType_comboBox";
            this.SensorType_comboBox.Size = new System.Drawing.Size(104, 21);
            this.SensorType_comboBox.TabIndex = 19;
            this.SensorType_comboBox.SelectedIndexChanged += new System.EventHandler(this.SensorType_comboBox_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(41, 223);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(69, 13);
            this.label2.TabIndex = 20;
            this.label2.Text = "Тип датчика";
            // 
            // ImmImpCount_numericUpDown
            // 
            this.ImmImpCount_numericUpDown.Location = new System.Drawing.Point(44, 310);
            this.ImmImpCount_numericUpDown.Maximum = new decimal(new int[] { 10000000, 0, 0, 0 });
            this.ImmImpCount_numericUpDown.Name = "ImmImpCount_numericUpDown";
            this.ImmImpCount_numericUpDown.Size = new System.Drawing.Size(104, 20);
            this.ImmImpCount_numericUpDown.TabIndex = 21;
            this.ImmImpCount_numericUpDown.ValueChanged += new System.EventHandler(this.ImmImpCount_numericUpDown_ValueChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(41, 281);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(124, 26);
            this.label3.TabIndex = 22;
            this.label3.Text = "Количество импульсов\r\nимитатора ";
            // 
            // ImpPerMCount_numericUpDown
            // 
            this.ImpPerMCount_numericUpDown.Location = new System.Drawing.Point(44, 377);
            this.ImpPerMCount_numericUpDown.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.ImpPerMCount_numericUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.ImpPerMCount_numericUpDown.Name = "ImpPerMCount_numericUpDown";
            this.ImpPerMCount_numericUpDown.Size = new System.Drawing.Size(104, 20);
            this.ImpPerMCount_numericUpDown.TabIndex = 21;
            this.ImpPerMCount_numericUpDown.Value = new decimal(new int[] { 100, 0, 0, 0 });
            this.ImpPerMCount_numericUpDown.ValueChanged += new System.EventHandler(this.ImpPerMCount_numericUpDown_ValueChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(41, 348);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(124, 26);
            this.label4.TabIndex = 22;
            this.label4.Text = "Количество импульсов\r\nна метр имитатора ";
            // 
            // TalrezoDepthImit
            // 
            this.AcceptButton = this.Set_button;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(209, 472);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.ImpPerMCount_numericUpDown);
            this.Controls.Add(this.ImmImpCount_numericUpDown);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.SensorType_comboBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.Nabeg_numericUpDown);
            this.Controls.Add(this.MM_checkBox);
            this.Controls.Add(this.Speed_label);
            this.Controls.Add(this.Speed_numericUpDown);
            this.Controls.Add(this.Set_button);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TalrezoDepthImit";
            this.Text = "Имитатор глубины Ясон";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TalrezoDepthImit_FormClosing);
            this.Load += new System.EventHandler(this.TalrezoDepthImit_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Speed_numericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Nabeg_numericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ImmImpCount_numericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ImpPerMCount_numericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label Wing_label;
        private System.Windows.Forms.RadioButton Down_radioButton;
        private System.Windows.Forms.RadioButton Up_radioButton;
        private System.Windows.Forms.Button Set_button;
        private System.Windows.Forms.NumericUpDown Speed_numericUpDown;
        private System.Windows.Forms.Label Speed_label;
        private System.Windows.Forms.CheckBox MM_checkBox;
        private System.Windows.Forms.NumericUpDown Nabeg_numericUpDown;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox SensorType_comboBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown ImmImpCount_numericUpDown;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown ImpPerMCount_numericUpDown;
        private System.Windows.Forms.Label label4;
    }
}
