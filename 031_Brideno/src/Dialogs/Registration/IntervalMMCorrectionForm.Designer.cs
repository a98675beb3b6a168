namespace Brideno.Dialogs.Registration
{
    partial class IntervalMMCorrectionForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IntervalMMCorrectionForm));
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnHeader1 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader2 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader5 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader3 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader4 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.удалитьМеткуToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.Correct_button = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.MMWin_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.MMDistance_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.HideFalseMM_checkBox = new System.Windows.Forms.CheckBox();
            this.назначитьГлубинуToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MMWin_numericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MMDistance_numericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // listView1
            // 
            this.listView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader5,
            this.columnHeader3,
            this.columnHeader4});
            this.listView1.ContextMenuStrip = this.contextMenuStrip1;
            this.listView1.FullRowSelect = true;
            this.listView1.GridLines = true;
            this.listView1.HideSelection = false;
            this.listView1.Location = new System.Drawing.Point(12, 25);
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(793, 654);
            this.listView1.TabIndex = 1;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Метки";
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Глубина, м";
            this.columnHeader2.Width = 117;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Корр. глубина";
            this.columnHeader5.Width = 125;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Расстояние от предыдущей, м";
            this.columnHeader3.Width = 184;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Статус";
            this.columnHeader4.Width = 275;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.удалитьМеткуToolStripMenuItem,
            this.toolStripSeparator1,
            this.назначитьГлубинуToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(181, 76);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // удалитьМеткуToolStripMenuItem
            // 
            this.удалитьМеткуToolStripMenuItem.Name = "удалитьМеткуToolStripMenuItem";
            this.удалитьМеткуToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.удалитьМеткуToolStripMenuItem.Text = "Удалить метку";
            this.удалитьМеткуToolStripMenuItem.Click += new System.EventHandler(this.удалитьМеткуToolStripMenuItem_Click);
            // 
            // Correct_button
            // 
            this.Correct_button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Correct_button.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Correct_button.Location = new System.Drawing.Point(12, 709);
            this.Correct_button.Name = "Correct_button";
            this.Correct_button.Size = new System.Drawing.Size(175, 23);
            this.Correct_button.TabIndex = 2;
            this.Correct_button.Text = "Скорректировать глубину";
            this.Correct_button.UseVisualStyleBackColor = true;
            this.Correct_button.Click += new System.EventHandler(this.Correct_button_Click);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(212, 692);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(121, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Окно ожидания ММ, м";
            // 
            // MMWin_numericUpDown
            // 
            this.MMWin_numericUpDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.MMWin_numericUpDown.DecimalPlaces = 1;
            this.MMWin_numericUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.MMWin_numericUpDown.Location = new System.Drawing.Point(215, 708);
            this.MMWin_numericUpDown.Maximum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.MMWin_numericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.MMWin_numericUpDown.Name = "MMWin_numericUpDown";
            this.MMWin_numericUpDown.Size = new System.Drawing.Size(120, 20);
            this.MMWin_numericUpDown.TabIndex = 4;
            this.MMWin_numericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.MMWin_numericUpDown.ValueChanged += new System.EventHandler(this.MMWin_numericUpDown_ValueChanged);
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(356, 693);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(138, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Расстояние между ММ, м";
            // 
            // MMDistance_numericUpDown
            // 
            this.MMDistance_numericUpDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.MMDistance_numericUpDown.DecimalPlaces = 1;
            this.MMDistance_numericUpDown.Location = new System.Drawing.Point(359, 709);
            this.MMDistance_numericUpDown.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.MMDistance_numericUpDown.Name = "MMDistance_numericUpDown";
            this.MMDistance_numericUpDown.Size = new System.Drawing.Size(135, 20);
            this.MMDistance_numericUpDown.TabIndex = 4;
            this.MMDistance_numericUpDown.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.MMDistance_numericUpDown.ValueChanged += new System.EventHandler(this.MMDistance_numericUpDown_ValueChanged);
            // 
            // HideFalseMM_checkBox
            // 
            this.HideFalseMM_checkBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.HideFalseMM_checkBox.AutoSize = true;
            this.HideFalseMM_checkBox.Location = new System.Drawing.Point(512, 710);
            this.HideFalseMM_checkBox.Name = "HideFalseMM_checkBox";
            this.HideFalseMM_checkBox.Size = new System.Drawing.Size(141, 17);
            this.HideFalseMM_checkBox.TabIndex = 5;
            this.HideFalseMM_checkBox.Text = "Скрыть ложные метки";
            this.HideFalseMM_checkBox.UseVisualStyleBackColor = true;
            this.HideFalseMM_checkBox.CheckedChanged += new System.EventHandler(this.HideFalseMM_checkBox_CheckedChanged);
            // 
            // назначитьГлубинуToolStripMenuItem
            // 
            this.назначитьГлубинуToolStripMenuItem.Name = "назначитьГлубинуToolStripMenuItem";
            this.назначитьГлубинуToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.назначитьГлубинуToolStripMenuItem.Text = "Назначить глубину";
            this.назначитьГлубинуToolStripMenuItem.Click += new System.EventHandler(this.назначитьГлубинуToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(177, 6);
            // 
            // IntervalMMCorrectionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(817, 744);
            this.Controls.Add(this.HideFalseMM_checkBox);
            this.Controls.Add(this.MMDistance_numericUpDown);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.MMWin_numericUpDown);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.Correct_button);
            this.Controls.Add(this.listView1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Name = "IntervalMMCorrectionForm";
            this.Text = "Коррекция глубины по ММ";
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.MMWin_numericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MMDistance_numericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.Button Correct_button;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem удалитьМеткуToolStripMenuItem;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown MMWin_numericUpDown;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown MMDistance_numericUpDown;
        private System.Windows.Forms.CheckBox HideFalseMM_checkBox;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem назначитьГлубинуToolStripMenuItem;
    }
}
