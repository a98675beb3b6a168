namespace Brideno.Dialogs
{
    partial class AcInvertForm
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
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.Open_button = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.SelectedFiles_label = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.Waves_checkedListBox = new System.Windows.Forms.CheckedListBox();
            this.Start_button = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.Open_button, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.groupBox1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.groupBox2, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.Start_button, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 4);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(578, 450);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // Open_button
            // 
            this.Open_button.Location = new System.Drawing.Point(3, 3);
            this.Open_button.Name = "Open_button";
            this.Open_button.Size = new System.Drawing.Size(138, 23);
            this.Open_button.TabIndex = 0;
            this.Open_button.Text = "Выбрать интервалы";
            this.Open_button.UseVisualStyleBackColor = true;
            this.Open_button.Click += new System.EventHandler(this.Open_button_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.AutoSize = true;
            this.groupBox1.Controls.Add(this.SelectedFiles_label);
            this.groupBox1.Location = new System.Drawing.Point(3, 32);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(85, 45);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Выбранные интервалы";
            // 
            // SelectedFiles_label
            // 
            this.SelectedFiles_label.AutoSize = true;
            this.SelectedFiles_label.Location = new System.Drawing.Point(9, 16);
            this.SelectedFiles_label.Name = "SelectedFiles_label";
            this.SelectedFiles_label.Size = new System.Drawing.Size(70, 13);
            this.SelectedFiles_label.TabIndex = 0;
            this.SelectedFiles_label.Text = "SelectedFiles";
            // 
            // groupBox2
            // 
            this.groupBox2.AutoSize = true;
            this.groupBox2.Controls.Add(this.Waves_checkedListBox);
            this.groupBox2.Location = new System.Drawing.Point(3, 83);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(192, 267);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Выбранные ФКД";
            // 
            // Waves_checkedListBox
            // 
            this.Waves_checkedListBox.FormattingEnabled = true;
            this.Waves_checkedListBox.Location = new System.Drawing.Point(9, 19);
            this.Waves_checkedListBox.Name = "Waves_checkedListBox";
            this.Waves_checkedListBox.Size = new System.Drawing.Size(177, 229);
            this.Waves_checkedListBox.TabIndex = 0;
            // 
            // Start_button
            // 
            this.Start_button.Enabled = false;
            this.Start_button.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Start_button.Location = new System.Drawing.Point(3, 356);
            this.Start_button.Name = "Start_button";
            this.Start_button.Size = new System.Drawing.Size(122, 35);
            this.Start_button.TabIndex = 3;
            this.Start_button.Text = "Инвертировать";
            this.Start_button.UseVisualStyleBackColor = true;
            this.Start_button.Click += new System.EventHandler(this.Start_button_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 404);
            this.label1.Margin = new System.Windows.Forms.Padding(10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(546, 26);
            this.label1.TabIndex = 4;
            this.label1.Text = "Выберите интервалы, отметьте ФКД, которые нужно инвертировать и нажмите  кнопку \'И" +
    "нвертировать\'.\r\nДля каждого интервала появится новый интервал в префиксом \'[ИНВ]" +
    "\' в той же папке";
            // 
            // AcInvertForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(578, 450);
            this.Controls.Add(this.tableLayoutPanel1);
            this.MaximizeBox = false;
            this.Name = "AcInvertForm";
            this.Text = "Инвертирование ФКД";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Button Open_button;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label SelectedFiles_label;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckedListBox Waves_checkedListBox;
        private System.Windows.Forms.Button Start_button;
        private System.Windows.Forms.Label label1;
    }
}
