namespace Brideno.Dialogs.Registrators
{
    partial class BuspControlForm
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

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Обязательный метод для поддержки конструктора - не изменяйте
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BuspControlForm));
            this.label1 = new System.Windows.Forms.Label();
            this.SI1_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.SI2_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.Set_button = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.SI1_numericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SI2_numericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(25, 26);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(23, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "SI1";
            // 
            // SI1_numericUpDown
            // 
            this.SI1_numericUpDown.Location = new System.Drawing.Point(28, 42);
            this.SI1_numericUpDown.Maximum = new decimal(new int[] {
            900,
            0,
            0,
            0});
            this.SI1_numericUpDown.Name = "SI1_numericUpDown";
            this.SI1_numericUpDown.Size = new System.Drawing.Size(73, 20);
            this.SI1_numericUpDown.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(25, 72);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(23, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "SI2";
            // 
            // SI2_numericUpDown
            // 
            this.SI2_numericUpDown.Location = new System.Drawing.Point(28, 88);
            this.SI2_numericUpDown.Maximum = new decimal(new int[] {
            900,
            0,
            0,
            0});
            this.SI2_numericUpDown.Name = "SI2_numericUpDown";
            this.SI2_numericUpDown.Size = new System.Drawing.Size(73, 20);
            this.SI2_numericUpDown.TabIndex = 1;
            // 
            // Set_button
            // 
            this.Set_button.Location = new System.Drawing.Point(28, 131);
            this.Set_button.Name = "Set_button";
            this.Set_button.Size = new System.Drawing.Size(75, 23);
            this.Set_button.TabIndex = 2;
            this.Set_button.Text = "Установить";
            this.Set_button.UseVisualStyleBackColor = true;
            this.Set_button.Click += new System.EventHandler(this.Set_button_Click);
            // 
            // BuspControlForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(165, 174);
            this.Controls.Add(this.Set_button);
            this.Controls.Add(this.SI2_numericUpDown);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.SI1_numericUpDown);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BuspControlForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Управление БУСП";
            ((System.ComponentModel.ISupportInitialize)(this.SI1_numericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SI2_numericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown SI1_numericUpDown;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown SI2_numericUpDown;
        private System.Windows.Forms.Button Set_button;

    }
}
