namespace ZendeRel
{
    partial class AK_Correct_Control
    {
        /// <summary> 
        /// Требуется переменная конструктора.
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

        #region Код, автоматически созданный в конструкторе компонентов

        /// <summary> 
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.Correct_button = new System.Windows.Forms.Button();
            this.Correction_checkBox = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // Correct_button
            // 
            this.Correct_button.Location = new System.Drawing.Point(3, 3);
            this.Correct_button.Name = "Correct_button";
            this.Correct_button.Size = new System.Drawing.Size(182, 23);
            this.Correct_button.TabIndex = 0;
            this.Correct_button.Text = "Сохранить опорные значения";
            this.Correct_button.UseVisualStyleBackColor = true;
            this.Correct_button.Click += new System.EventHandler(this.Correct_button_Click);
            // 
            // Correction_checkBox
            // 
            this.Correction_checkBox.AutoSize = true;
            this.Correction_checkBox.Location = new System.Drawing.Point(3, 32);
            this.Correction_checkBox.Name = "Correction_checkBox";
            this.Correction_checkBox.Size = new System.Drawing.Size(134, 17);
            this.Correction_checkBox.TabIndex = 1;
            this.Correction_checkBox.Text = "Включить коррекцию";
            this.Correction_checkBox.UseVisualStyleBackColor = true;
            this.Correction_checkBox.CheckedChanged += new System.EventHandler(this.Correction_checkBox_CheckedChanged);
            // 
            // AK_Correct_Control
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Correction_checkBox);
            this.Controls.Add(this.Correct_button);
            this.Name = "AK_Correct_Control";
            this.Size = new System.Drawing.Size(191, 51);
            this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.AK_Correct_Control_MouseDoubleClick);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public System.Windows.Forms.Button Correct_button;
        public System.Windows.Forms.CheckBox Correction_checkBox;
    }
}
