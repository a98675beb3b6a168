namespace Brideno.Plugins
{
    partial class SovaTRServiceForm
    {
        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.Prepare_button = new System.Windows.Forms.Button();
            this.Read_button = new System.Windows.Forms.Button();
            this.ForceRead_button = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.MinCount_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.Time_label = new System.Windows.Forms.Label();
            this.Formatted_label = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MinCount_numericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // Prepare_button
            // 
            this.Prepare_button.Location = new System.Drawing.Point(12, 109);
            this.Prepare_button.Name = "Prepare_button";
            this.Prepare_button.Size = new System.Drawing.Size(168, 23);
            this.Prepare_button.TabIndex = 0;
            this.Prepare_button.Text = "Подготовка к регистрации";
            this.Prepare_button.UseVisualStyleBackColor = true;
            this.Prepare_button.Click += new System.EventHandler(this.Prepare_button_Click);
            // 
            // Read_button
            // 
            this.Read_button.Location = new System.Drawing.Point(12, 150);
            this.Read_button.Name = "Read_button";
            this.Read_button.Size = new System.Drawing.Size(168, 23);
            this.Read_button.TabIndex = 1;
            this.Read_button.Text = "Считывание данных";
            this.Read_button.UseVisualStyleBackColor = true;
            this.Read_button.Click += new System.EventHandler(this.Read_button_Click);
            // 
            // ForceRead_button
            // 
            this.ForceRead_button.Location = new System.Drawing.Point(6, 19);
            this.ForceRead_button.Name = "ForceRead_button";
            this.ForceRead_button.Size = new System.Drawing.Size(162, 23);
            this.ForceRead_button.TabIndex = 2;
            this.ForceRead_button.Text = "Принудительное считывание";
            this.ForceRead_button.UseVisualStyleBackColor = true;
            this.ForceRead_button.Click += new System.EventHandler(this.ForceRead_button_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.MinCount_numericUpDown);
            this.groupBox1.Controls.Add(this.ForceRead_button);
            this.groupBox1.Location = new System.Drawing.Point(12, 179);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(181, 92);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            // 
            // MinCount_numericUpDown
            // 
            this.MinCount_numericUpDown.Location = new System.Drawing.Point(6, 61);
            this.MinCount_numericUpDown.Maximum = new decimal(new int[] {
            43200,
            0,
            0,
            0});
            this.MinCount_numericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.MinCount_numericUpDown.Name = "MinCount_numericUpDown";
            this.MinCount_numericUpDown.Size = new System.Drawing.Size(99, 20);
            this.MinCount_numericUpDown.TabIndex = 3;
            this.MinCount_numericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 45);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(99, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Количество минут";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(15, 26);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(83, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Время модуля:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(15, 61);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(144, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "Память отформатирована:";
            // 
            // Time_label
            // 
            this.Time_label.AutoSize = true;
            this.Time_label.Location = new System.Drawing.Point(18, 41);
            this.Time_label.Name = "Time_label";
            this.Time_label.Size = new System.Drawing.Size(13, 13);
            this.Time_label.TabIndex = 6;
            this.Time_label.Text = "--";
            // 
            // Formatted_label
            // 
            this.Formatted_label.AutoSize = true;
            this.Formatted_label.Location = new System.Drawing.Point(18, 77);
            this.Formatted_label.Name = "Formatted_label";
            this.Formatted_label.Size = new System.Drawing.Size(13, 13);
            this.Formatted_label.TabIndex = 6;
            this.Formatted_label.Text = "--";
            // 
            // SovaTRServiceForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(209, 301);
            this.Controls.Add(this.Formatted_label);
            this.Controls.Add(this.Time_label);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.Read_button);
            this.Controls.Add(this.Prepare_button);
            this.Name = "SovaTRServiceForm";
            this.Text = "Сервис";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SovaTRServiceForm_FormClosing);
            this.Load += new System.EventHandler(this.SovaTRServiceForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MinCount_numericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button Prepare_button;
        private System.Windows.Forms.Button Read_button;
        private System.Windows.Forms.Button ForceRead_button;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.NumericUpDown MinCount_numericUpDown;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label Time_label;
        private System.Windows.Forms.Label Formatted_label;
    }
}
