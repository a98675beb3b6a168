namespace Brideno.Plugins
{
    partial class Zas_42_Control
    {
        /// <summary> 
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button Set_button;
        private System.Windows.Forms.GroupBox U_Izl_groupBox;
        private System.Windows.Forms.NumericUpDown U_IZL_numericUpDown;
        private System.Windows.Forms.Button Params_button;
        private System.Windows.Forms.Label ExeedSpeed_label;
        private System.Windows.Forms.Panel Main_panel;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.NumericUpDown AK_numericUpDown;
        private System.Windows.Forms.Label AK_label;
        private System.Windows.Forms.Label label1;
   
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

        #region Код, автоматически созданный конструктором компонентов

        /// <summary> 
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.Set_button = new System.Windows.Forms.Button();
            this.U_Izl_groupBox = new System.Windows.Forms.GroupBox();
            this.U_IZL_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.Params_button = new System.Windows.Forms.Button();
            this.ExeedSpeed_label = new System.Windows.Forms.Label();
            this.Main_panel = new System.Windows.Forms.Panel();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.AK_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.AK_label = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.U_Izl_groupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.U_IZL_numericUpDown)).BeginInit();
            this.Main_panel.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AK_numericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // Set_button
            // 
            this.Set_button.Location = new System.Drawing.Point(45, 271);
            this.Set_button.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Set_button.Name = "Set_button";
            this.Set_button.Size = new System.Drawing.Size(120, 28);
            this.Set_button.TabIndex = 2;
            this.Set_button.Text = "Установить";
            this.Set_button.UseVisualStyleBackColor = true;
            this.Set_button.Click += new System.EventHandler(this.Set_button_Click);
            // 
            // U_Izl_groupBox
            // 
            this.U_Izl_groupBox.Controls.Add(this.U_IZL_numericUpDown);
            this.U_Izl_groupBox.Location = new System.Drawing.Point(4, 4);
            this.U_Izl_groupBox.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.U_Izl_groupBox.Name = "U_Izl_groupBox";
            this.U_Izl_groupBox.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.U_Izl_groupBox.Size = new System.Drawing.Size(183, 57);
            this.U_Izl_groupBox.TabIndex = 4;
            this.U_Izl_groupBox.TabStop = false;
            this.U_Izl_groupBox.Text = "Напр. излучателей, В";
            // 
            // U_IZL_numericUpDown
            // 
            this.U_IZL_numericUpDown.DecimalPlaces = 1;
            this.U_IZL_numericUpDown.Location = new System.Drawing.Point(71, 23);
            this.U_IZL_numericUpDown.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.U_IZL_numericUpDown.Maximum = new decimal(new int[] {
            75,
            0,
            0,
            0});
            this.U_IZL_numericUpDown.Minimum = new decimal(new int[] {
            55,
            0,
            0,
            0});
            this.U_IZL_numericUpDown.Name = "U_IZL_numericUpDown";
            this.U_IZL_numericUpDown.Size = new System.Drawing.Size(103, 22);
            this.U_IZL_numericUpDown.TabIndex = 0;
            this.U_IZL_numericUpDown.Value = new decimal(new int[] {
            55,
            0,
            0,
            0});
            this.U_IZL_numericUpDown.ValueChanged += new System.EventHandler(this.U_IZL_numericUpDown_ValueChanged);
            // 
            // Params_button
            // 
            this.Params_button.Location = new System.Drawing.Point(4, 68);
            this.Params_button.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Params_button.Name = "Params_button";
            this.Params_button.Size = new System.Drawing.Size(183, 28);
            this.Params_button.TabIndex = 7;
            this.Params_button.Text = "Доп. параметры";
            this.Params_button.UseVisualStyleBackColor = true;
            this.Params_button.Click += new System.EventHandler(this.Params_button_Click);
            // 
            // ExeedSpeed_label
            // 
            this.ExeedSpeed_label.ForeColor = System.Drawing.Color.Red;
            this.ExeedSpeed_label.Location = new System.Drawing.Point(6, 314);
            this.ExeedSpeed_label.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.ExeedSpeed_label.Name = "ExeedSpeed_label";
            this.ExeedSpeed_label.Size = new System.Drawing.Size(177, 54);
            this.ExeedSpeed_label.TabIndex = 8;
            this.ExeedSpeed_label.Text = "Превышение скорости каротажа. Возможны  пропуски данных на ШК\r\n";
            this.ExeedSpeed_label.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.ExeedSpeed_label.Visible = false;
            // 
            // Main_panel
            // 
            this.Main_panel.Controls.Add(this.Params_button);
            this.Main_panel.Controls.Add(this.U_Izl_groupBox);
            this.Main_panel.Location = new System.Drawing.Point(4, 4);
            this.Main_panel.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Main_panel.Name = "Main_panel";
            this.Main_panel.Size = new System.Drawing.Size(199, 146);
            this.Main_panel.TabIndex = 9;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.AK_numericUpDown);
            this.groupBox3.Controls.Add(this.AK_label);
            this.groupBox3.Location = new System.Drawing.Point(9, 171);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.groupBox3.Size = new System.Drawing.Size(187, 92);
            this.groupBox3.TabIndex = 11;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Коэф. усиления";
            // 
            // AK_numericUpDown
            // 
            this.AK_numericUpDown.Location = new System.Drawing.Point(53, 39);
            this.AK_numericUpDown.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.AK_numericUpDown.Maximum = new decimal(new int[] {
            640,
            0,
            0,
            0});
            this.AK_numericUpDown.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.AK_numericUpDown.Name = "AK_numericUpDown";
            this.AK_numericUpDown.Size = new System.Drawing.Size(103, 22);
            this.AK_numericUpDown.TabIndex = 1;
            this.AK_numericUpDown.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.AK_numericUpDown.ValueChanged += new System.EventHandler(this.AK_numericUpDown_ValueChanged);
            // 
            // AK_label
            // 
            this.AK_label.AutoSize = true;
            this.AK_label.Location = new System.Drawing.Point(4, 42);
            this.AK_label.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.AK_label.Name = "AK_label";
            this.AK_label.Size = new System.Drawing.Size(24, 16);
            this.AK_label.TabIndex = 0;
            this.AK_label.Text = "АК";
            this.AK_label.Click += new System.EventHandler(this.AK_label_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 382);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(0, 16);
            this.label1.TabIndex = 12;
            // 
            // Zas_42_Control
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.Set_button);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.Main_panel);
            this.Controls.Add(this.ExeedSpeed_label);
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "Zas_42_Control";
            this.Size = new System.Drawing.Size(207, 411);
            this.Tag = "ЗАС-42";
            this.U_Izl_groupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.U_IZL_numericUpDown)).EndInit();
            this.Main_panel.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AK_numericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
