namespace Brideno.Registration
{
    partial class LannolixFlashRestoreForm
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
            this.OpenInterval_button = new System.Windows.Forms.Button();
            this.ReadlData_button = new System.Windows.Forms.Button();
            this.IntervalsCount_label = new System.Windows.Forms.Label();
            this.Intervals_progressBar = new System.Windows.Forms.ProgressBar();
            this.label1 = new System.Windows.Forms.Label();
            this.CurrentInterval_label = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.Cancel_button = new System.Windows.Forms.Button();
            this.UseOldData_checkBox = new System.Windows.Forms.CheckBox();
            this.Help_label = new System.Windows.Forms.Label();
            this.MTRead_progressBar = new System.Windows.Forms.ProgressBar();
            this.MTRead_label = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // OpenInterval_button
            // 
            this.OpenInterval_button.Location = new System.Drawing.Point(12, 12);
            this.OpenInterval_button.Name = "OpenInterval_button";
            this.OpenInterval_button.Size = new System.Drawing.Size(122, 25);
            this.OpenInterval_button.TabIndex = 1;
            this.OpenInterval_button.Text = "Открыть интервалы";
            this.OpenInterval_button.UseVisualStyleBackColor = true;
            this.OpenInterval_button.Click += new System.EventHandler(this.OpenInterval_button_Click);
            // 
            // ReadlData_button
            // 
            this.ReadlData_button.Location = new System.Drawing.Point(6, 97);
            this.ReadlData_button.Name = "ReadlData_button";
            this.ReadlData_button.Size = new System.Drawing.Size(81, 25);
            this.ReadlData_button.TabIndex = 2;
            this.ReadlData_button.Text = "Считать";
            this.ReadlData_button.UseVisualStyleBackColor = true;
            this.ReadlData_button.Click += new System.EventHandler(this.ReadlData_button_Click);
            // 
            // IntervalsCount_label
            // 
            this.IntervalsCount_label.AutoSize = true;
            this.IntervalsCount_label.Location = new System.Drawing.Point(12, 40);
            this.IntervalsCount_label.Name = "IntervalsCount_label";
            this.IntervalsCount_label.Size = new System.Drawing.Size(80, 13);
            this.IntervalsCount_label.TabIndex = 3;
            this.IntervalsCount_label.Text = "Интервалов: 0";
            // 
            // Intervals_progressBar
            // 
            this.Intervals_progressBar.Location = new System.Drawing.Point(7, 65);
            this.Intervals_progressBar.Name = "Intervals_progressBar";
            this.Intervals_progressBar.Size = new System.Drawing.Size(100, 23);
            this.Intervals_progressBar.TabIndex = 4;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 26);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(105, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "Текущий интервал:";
            // 
            // CurrentInterval_label
            // 
            this.CurrentInterval_label.AutoSize = true;
            this.CurrentInterval_label.Location = new System.Drawing.Point(7, 39);
            this.CurrentInterval_label.Name = "CurrentInterval_label";
            this.CurrentInterval_label.Size = new System.Drawing.Size(16, 13);
            this.CurrentInterval_label.TabIndex = 6;
            this.CurrentInterval_label.Text = "---";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.Cancel_button);
            this.groupBox1.Controls.Add(this.CurrentInterval_label);
            this.groupBox1.Controls.Add(this.ReadlData_button);
            this.groupBox1.Controls.Add(this.Intervals_progressBar);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(15, 118);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(566, 150);
            this.groupBox1.TabIndex = 7;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Чтение";
            // 
            // Cancel_button
            // 
            this.Cancel_button.Enabled = false;
            this.Cancel_button.Location = new System.Drawing.Point(103, 97);
            this.Cancel_button.Name = "Cancel_button";
            this.Cancel_button.Size = new System.Drawing.Size(75, 25);
            this.Cancel_button.TabIndex = 6;
            this.Cancel_button.Text = "Отмена";
            this.Cancel_button.UseVisualStyleBackColor = true;
            this.Cancel_button.Click += new System.EventHandler(this.Cancel_button_Click);
            // 
            // UseOldData_checkBox
            // 
            this.UseOldData_checkBox.AutoSize = true;
            this.UseOldData_checkBox.Location = new System.Drawing.Point(15, 67);
            this.UseOldData_checkBox.Name = "UseOldData_checkBox";
            this.UseOldData_checkBox.Size = new System.Drawing.Size(189, 17);
            this.UseOldData_checkBox.TabIndex = 8;
            this.UseOldData_checkBox.Text = "Использовать считанные ранее";
            this.UseOldData_checkBox.UseVisualStyleBackColor = true;
            this.UseOldData_checkBox.Visible = false;
            // 
            // Help_label
            // 
            this.Help_label.AutoSize = true;
            this.Help_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Help_label.ForeColor = System.Drawing.SystemColors.Desktop;
            this.Help_label.Location = new System.Drawing.Point(197, 5);
            this.Help_label.Name = "Help_label";
            this.Help_label.Size = new System.Drawing.Size(384, 48);
            this.Help_label.TabIndex = 7;
            this.Help_label.Text = "Подайте 400Гц 400мА на ЖК1 относительно ОК на МТ\r\nСоедините адаптер для считывани" +
    "я с МТ и с ПК\r\n(Должны быть установлены драйверы для адаптера А485)\r\n";
            // 
            // MTRead_progressBar
            // 
            this.MTRead_progressBar.Location = new System.Drawing.Point(15, 274);
            this.MTRead_progressBar.Name = "MTRead_progressBar";
            this.MTRead_progressBar.Size = new System.Drawing.Size(566, 23);
            this.MTRead_progressBar.TabIndex = 4;
            // 
            // MTRead_label
            // 
            this.MTRead_label.AutoSize = true;
            this.MTRead_label.Location = new System.Drawing.Point(18, 300);
            this.MTRead_label.Name = "MTRead_label";
            this.MTRead_label.Size = new System.Drawing.Size(13, 13);
            this.MTRead_label.TabIndex = 9;
            this.MTRead_label.Text = "0";
            // 
            // LannolixFlashRestoreForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(600, 339);
            this.Controls.Add(this.MTRead_label);
            this.Controls.Add(this.Help_label);
            this.Controls.Add(this.UseOldData_checkBox);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.MTRead_progressBar);
            this.Controls.Add(this.IntervalsCount_label);
            this.Controls.Add(this.OpenInterval_button);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.Name = "LannolixFlashRestoreForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Восстановление памяти МТ-4";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button OpenInterval_button;
        private System.Windows.Forms.Button ReadlData_button;
        private System.Windows.Forms.Label IntervalsCount_label;
        private System.Windows.Forms.ProgressBar Intervals_progressBar;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label CurrentInterval_label;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button Cancel_button;
        private System.Windows.Forms.CheckBox UseOldData_checkBox;
        private System.Windows.Forms.Label Help_label;
        private System.Windows.Forms.ProgressBar MTRead_progressBar;
        private System.Windows.Forms.Label MTRead_label;
    }
}
