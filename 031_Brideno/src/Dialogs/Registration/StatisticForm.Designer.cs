namespace Brideno.Dialogs.Registration
{
    partial class StatisticForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StatisticForm));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.To_label = new System.Windows.Forms.Label();
            this.From_label = new System.Windows.Forms.Label();
            this.To_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.From_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.listView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip();
            this.копироватьВБуферСреднееToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.сохранитьРезультатыВExcelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.сохранитьСреднийСпектрToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.Calc_button = new System.Windows.Forms.Button();
            this.timer = new System.Windows.Forms.Timer();
            this.FindMax_button = new System.Windows.Forms.Button();
            this.SearchWidth_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.FindMax_groupBox = new System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.To_numericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.From_numericUpDown)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SearchWidth_numericUpDown)).BeginInit();
            this.FindMax_groupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.To_label);
            this.groupBox1.Controls.Add(this.From_label);
            this.groupBox1.Controls.Add(this.To_numericUpDown);
            this.groupBox1.Controls.Add(this.From_numericUpDown);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // To_label
            // 
            resources.ApplyResources(this.To_label, "To_label");
            this.To_label.Name = "To_label";
            // 
            // From_label
            // 
            resources.ApplyResources(this.From_label, "From_label");
            this.From_label.Name = "From_label";
            // 
            // To_numericUpDown
            // 
            this.To_numericUpDown.DecimalPlaces = 2;
            resources.ApplyResources(this.To_numericUpDown, "To_numericUpDown");
            this.To_numericUpDown.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.To_numericUpDown.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
            this.To_numericUpDown.Name = "To_numericUpDown";
            // 
            // From_numericUpDown
            // 
            this.From_numericUpDown.DecimalPlaces = 2;
            resources.ApplyResources(this.From_numericUpDown, "From_numericUpDown");
            this.From_numericUpDown.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.From_numericUpDown.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
            this.From_numericUpDown.Name = "From_numericUpDown";
            // 
            // listView
            // 
            resources.ApplyResources(this.listView, "listView");
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5,
            this.columnHeader6});
            this.listView.ContextMenuStrip = this.contextMenuStrip1;
            this.listView.FullRowSelect = true;
            this.listView.GridLines = true;
            this.listView.HideSelection = false;
            this.listView.Name = "listView";
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            this.listView.SelectedIndexChanged += new System.EventHandler(this.listView_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // columnHeader3
            // 
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // columnHeader4
            // 
            resources.ApplyResources(this.columnHeader4, "columnHeader4");
            // 
            // columnHeader5
            // 
            resources.ApplyResources(this.columnHeader5, "columnHeader5");
            // 
            // columnHeader6
            // 
            resources.ApplyResources(this.columnHeader6, "columnHeader6");
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.копироватьВБуферСреднееToolStripMenuItem,
            this.toolStripSeparator1,
            this.сохранитьРезультатыВExcelToolStripMenuItem,
            this.сохранитьСреднийСпектрToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // копироватьВБуферСреднееToolStripMenuItem
            // 
            this.копироватьВБуферСреднееToolStripMenuItem.Name = "копироватьВБуферСреднееToolStripMenuItem";
            resources.ApplyResources(this.копироватьВБуферСреднееToolStripMenuItem, "копироватьВБуферСреднееToolStripMenuItem");
            this.копироватьВБуферСреднееToolStripMenuItem.Click += new System.EventHandler(this.копироватьВБуферСреднееToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // сохранитьРезультатыВExcelToolStripMenuItem
            // 
            this.сохранитьРезультатыВExcelToolStripMenuItem.Name = "сохранитьРезультатыВExcelToolStripMenuItem";
            resources.ApplyResources(this.сохранитьРезультатыВExcelToolStripMenuItem, "сохранитьРезультатыВExcelToolStripMenuItem");
            this.сохранитьРезультатыВExcelToolStripMenuItem.Click += new System.EventHandler(this.сохранитьРезультатыВExcelToolStripMenuItem_Click);
            // 
            // сохранитьСреднийСпектрToolStripMenuItem
            // 
            this.сохранитьСреднийСпектрToolStripMenuItem.Name = "сохранитьСреднийСпектрToolStripMenuItem";
            resources.ApplyResources(this.сохранитьСреднийСпектрToolStripMenuItem, "сохранитьСреднийСпектрToolStripMenuItem");
            this.сохранитьСреднийСпектрToolStripMenuItem.Click += new System.EventHandler(this.SaveSpec_button_Click);
            // 
            // Calc_button
            // 
            resources.ApplyResources(this.Calc_button, "Calc_button");
            this.Calc_button.Name = "Calc_button";
            this.Calc_button.UseVisualStyleBackColor = true;
            this.Calc_button.Click += new System.EventHandler(this.Calc_button_Click);
            // 
            // timer
            // 
            this.timer.Interval = 1000;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // FindMax_button
            // 
            resources.ApplyResources(this.FindMax_button, "FindMax_button");
            this.FindMax_button.Name = "FindMax_button";
            this.FindMax_button.UseVisualStyleBackColor = true;
            this.FindMax_button.Click += new System.EventHandler(this.FindMax_button_Click);
            // 
            // SearchWidth_numericUpDown
            // 
            this.SearchWidth_numericUpDown.DecimalPlaces = 2;
            resources.ApplyResources(this.SearchWidth_numericUpDown, "SearchWidth_numericUpDown");
            this.SearchWidth_numericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.SearchWidth_numericUpDown.Name = "SearchWidth_numericUpDown";
            this.SearchWidth_numericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // FindMax_groupBox
            // 
            this.FindMax_groupBox.Controls.Add(this.FindMax_button);
            this.FindMax_groupBox.Controls.Add(this.SearchWidth_numericUpDown);
            this.FindMax_groupBox.Controls.Add(this.label1);
            resources.ApplyResources(this.FindMax_groupBox, "FindMax_groupBox");
            this.FindMax_groupBox.Name = "FindMax_groupBox";
            this.FindMax_groupBox.TabStop = false;
            // 
            // StatisticForm
            // 
            this.AcceptButton = this.Calc_button;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.FindMax_groupBox);
            this.Controls.Add(this.Calc_button);
            this.Controls.Add(this.listView);
            this.Controls.Add(this.groupBox1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StatisticForm";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.To_numericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.From_numericUpDown)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SearchWidth_numericUpDown)).EndInit();
            this.FindMax_groupBox.ResumeLayout(false);
            this.FindMax_groupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label To_label;
        private System.Windows.Forms.Label From_label;
        public System.Windows.Forms.NumericUpDown To_numericUpDown;
        public System.Windows.Forms.NumericUpDown From_numericUpDown;
        private System.Windows.Forms.ListView listView;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.Button Calc_button;
        private System.Windows.Forms.Timer timer;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem копироватьВБуферСреднееToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem сохранитьРезультатыВExcelToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem сохранитьСреднийСпектрToolStripMenuItem;
        private System.Windows.Forms.Button FindMax_button;
        private System.Windows.Forms.NumericUpDown SearchWidth_numericUpDown;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox FindMax_groupBox;
    }
}
