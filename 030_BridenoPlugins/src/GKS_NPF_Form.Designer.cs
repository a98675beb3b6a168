using System.Windows.Forms;
namespace Brideno.Plugins {
    partial class GKS_NPF_Form {
        /// <summary>
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Обязательный метод для поддержки конструктора - не изменяйте
        /// содержимое данного метода при помощи редактора кода.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GKS_NPF_Form));
            this.tableLayoutPanel2 = new System.Windows.Forms.Panel();
            this.Gain_groupBox = new System.Windows.Forms.GroupBox();
            this.button7 = new System.Windows.Forms.Button();
            this.Gain_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.lbl_Dose = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.lbl_Cursor = new System.Windows.Forms.Label();
            this.groupBox_NOM = new System.Windows.Forms.GroupBox();
            this.button5 = new System.Windows.Forms.Button();
            this.button8 = new System.Windows.Forms.Button();
            this.Find4_button = new System.Windows.Forms.Button();
            this.group_Curr = new System.Windows.Forms.GroupBox();
            this.label_FindedMax = new System.Windows.Forms.Label();
            this.Auto_checkBox = new System.Windows.Forms.CheckBox();
            this.button6 = new System.Windows.Forms.Button();
            this.label30 = new System.Windows.Forms.Label();
            this.zedGraphControl = new ZedGraph.ZedGraphCursorControl();
            this.groupBox_Find = new System.Windows.Forms.GroupBox();
            this.button2 = new System.Windows.Forms.Button();
            this.Find3_button = new System.Windows.Forms.Button();
            this.Find2_button = new System.Windows.Forms.Button();
            this.Log_checkBox = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel2.SuspendLayout();
            this.Gain_groupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Gain_numericUpDown)).BeginInit();
            this.groupBox_NOM.SuspendLayout();
            this.group_Curr.SuspendLayout();
            this.groupBox_Find.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel2.Controls.Add(this.Gain_groupBox);
            this.tableLayoutPanel2.Controls.Add(this.button1);
            this.tableLayoutPanel2.Controls.Add(this.lbl_Cursor);
            this.tableLayoutPanel2.Controls.Add(this.groupBox_NOM);
            this.tableLayoutPanel2.Controls.Add(this.group_Curr);
            this.tableLayoutPanel2.Location = new System.Drawing.Point(713, 12);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.Size = new System.Drawing.Size(150, 522);
            this.tableLayoutPanel2.TabIndex = 2;
            // 
            // Gain_groupBox
            // 
            this.Gain_groupBox.Controls.Add(this.button7);
            this.Gain_groupBox.Controls.Add(this.Gain_numericUpDown);
            this.Gain_groupBox.Controls.Add(this.lbl_Dose);
            this.Gain_groupBox.Location = new System.Drawing.Point(14, 334);
            this.Gain_groupBox.Name = "Gain_groupBox";
            this.Gain_groupBox.Size = new System.Drawing.Size(118, 124);
            this.Gain_groupBox.TabIndex = 5;
            this.Gain_groupBox.TabStop = false;
            this.Gain_groupBox.Text = "Усиление";
            // 
            // button7
            // 
            this.button7.Location = new System.Drawing.Point(9, 89);
            this.button7.Name = "button7";
            this.button7.Size = new System.Drawing.Size(85, 23);
            this.button7.TabIndex = 2;
            this.button7.Text = "Задать";
            this.button7.UseVisualStyleBackColor = true;
            this.button7.Click += new System.EventHandler(this.button7_Click);
            // 
            // Gain_numericUpDown
            // 
            this.Gain_numericUpDown.Location = new System.Drawing.Point(9, 63);
            this.Gain_numericUpDown.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.Gain_numericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.Gain_numericUpDown.Name = "Gain_numericUpDown";
            this.Gain_numericUpDown.Size = new System.Drawing.Size(85, 20);
            this.Gain_numericUpDown.TabIndex = 1;
            this.Gain_numericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lbl_Dose
            // 
            this.lbl_Dose.AutoSize = true;
            this.lbl_Dose.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lbl_Dose.Location = new System.Drawing.Point(6, 26);
            this.lbl_Dose.Name = "lbl_Dose";
            this.lbl_Dose.Size = new System.Drawing.Size(67, 13);
            this.lbl_Dose.TabIndex = 0;
            this.lbl_Dose.Text = "Мощность дозы накоп.[мкЗв/час]: ";
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.Location = new System.Drawing.Point(65, 485);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 4;
            this.button1.Text = "Настройки";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // lbl_Cursor
            // 
            this.lbl_Cursor.AutoSize = true;
            this.lbl_Cursor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lbl_Cursor.Location = new System.Drawing.Point(11, 185);
            this.lbl_Cursor.Name = "lbl_Cursor";
            this.lbl_Cursor.Size = new System.Drawing.Size(53, 13);
            this.lbl_Cursor.TabIndex = 3;
            this.lbl_Cursor.Text = "E:";
            // 
            // groupBox_NOM
            // 
            this.groupBox_NOM.Controls.Add(this.button5);
            this.groupBox_NOM.Controls.Add(this.button8);
            this.groupBox_NOM.Controls.Add(this.Find4_button);
            this.groupBox_NOM.Location = new System.Drawing.Point(14, 213);
            this.groupBox_NOM.Name = "groupBox_NOM";
            this.groupBox_NOM.Size = new System.Drawing.Size(118, 115);
            this.groupBox_NOM.TabIndex = 2;
            this.groupBox_NOM.TabStop = false;
            this.groupBox_NOM.Text = "Настройка";
            // 
            // button5
            // 
            this.button5.Location = new System.Drawing.Point(19, 79);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(75, 23);
            this.button5.TabIndex = 1;
            this.button5.Tag = "Pk1";
            this.button5.Text = "Повторить";
            this.button5.UseVisualStyleBackColor = true;
            this.button5.Click += new System.EventHandler(this.Find_button_Click);
            // 
            // button8
            // 
            this.button8.Location = new System.Drawing.Point(19, 50);
            this.button8.Name = "button8";
            this.button8.Size = new System.Drawing.Size(75, 23);
            this.button8.TabIndex = 1;
            this.button8.Tag = "Pk2";
            this.button8.Text = "Стоп";
            this.button8.UseVisualStyleBackColor = true;
            this.button8.Click += new System.EventHandler(this.Find_button_Click);
            // 
            // Find4_button
            // 
            this.Find4_button.Location = new System.Drawing.Point(19, 21);
            this.Find4_button.Name = "Find4_button";
            this.Find4_button.Size = new System.Drawing.Size(75, 23);
            this.Find4_button.TabIndex = 1;
            this.Find4_button.Tag = "Pk3";
            this.Find4_button.Text = "251";
            this.Find4_button.UseVisualStyleBackColor = true;
            this.Find4_button.Click += new System.EventHandler(this.Find_button_Click);
            // 
            // group_Curr
            // 
            this.group_Curr.Controls.Add(this.label_FindedMax);
            this.group_Curr.Controls.Add(this.Auto_checkBox);
            this.group_Curr.Controls.Add(this.button6);
            this.group_Curr.Controls.Add(this.label30);
            this.group_Curr.Location = new System.Drawing.Point(14, 3);
            this.group_Curr.Name = "group_Curr";
            this.group_Curr.Size = new System.Drawing.Size(132, 167);
            this.group_Curr.TabIndex = 0;
            this.group_Curr.TabStop = false;
            this.group_Curr.Text = "Текущее состояние";
            // 
            // label_FindedMax
            // 
            this.label_FindedMax.AutoSize = true;
            this.label_FindedMax.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label_FindedMax.Location = new System.Drawing.Point(16, 120);
            this.label_FindedMax.Name = "label_FindedMax";
            this.label_FindedMax.Size = new System.Drawing.Size(110, 13);
            this.label_FindedMax.TabIndex = 3;
            this.label_FindedMax.Text = "";
            // 
            // Auto_checkBox
            // 
            this.Auto_checkBox.AutoSize = true;
            this.Auto_checkBox.Location = new System.Drawing.Point(19, 91);
            this.Auto_checkBox.Name = "Auto_checkBox";
            this.Auto_checkBox.Size = new System.Drawing.Size(109, 17);
            this.Auto_checkBox.TabIndex = 2;
            this.Auto_checkBox.Text = "Авто регулировка";
            this.Auto_checkBox.UseVisualStyleBackColor = true;
            this.Auto_checkBox.CheckedChanged += new System.EventHandler(this.Auto_checkBox_CheckedChanged);
            // 
            // button6
            // 
            this.button6.Location = new System.Drawing.Point(19, 52);
            this.button6.Name = "button6";
            this.button6.Size = new System.Drawing.Size(75, 23);
            this.button6.TabIndex = 1;
            this.button6.Text = "Очистить";
            this.button6.UseVisualStyleBackColor = true;
            this.button6.Click += new System.EventHandler(this.button6_Click);
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label30.Location = new System.Drawing.Point(16, 27);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(51, 13);
            this.label30.TabIndex = 0;
            this.label30.Text = "Доза :";
            // 
            // zedGraphControl
            // 
            this.zedGraphControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.zedGraphControl.CurrentCursor = null;
            this.zedGraphControl.CursorEnabled = true;
            this.zedGraphControl.CursorModiferKeys = Keys.None;
            this.zedGraphControl.CursorRemoveOnDBClick = true;
            this.zedGraphControl.EditModifierKeys = Keys.None;
            this.zedGraphControl.IsEnableHWhellZoom = false;
            this.zedGraphControl.IsEnableVWhellZoom = true;
            this.zedGraphControl.Location = new System.Drawing.Point(12, 61);
            this.zedGraphControl.Name = "zedGraphControl";
            this.zedGraphControl.NextSelectionEveryTime = false;
            this.zedGraphControl.ScrollMaxX = 0;
            this.zedGraphControl.ScrollMaxY = 0;
            this.zedGraphControl.ScrollMaxY2 = 0;
            this.zedGraphControl.ScrollMinX = 0;
            this.zedGraphControl.ScrollMinY = 0;
            this.zedGraphControl.ScrollMinY2 = 0;
            this.zedGraphControl.SelectionIndex = -1;
            this.zedGraphControl.Size = new System.Drawing.Size(695, 473);
            this.zedGraphControl.TabIndex = 1;
            this.zedGraphControl.CursorWasSet += new System.EventHandler<ZedGraph.ZedGraphCursorSetEventArgs>(this.zedGraphControl_CursorWasSet);
            // 
            // groupBox_Find
            // 
            this.groupBox_Find.Controls.Add(this.button2);
            this.groupBox_Find.Controls.Add(this.Find3_button);
            this.groupBox_Find.Controls.Add(this.Find2_button);
            this.groupBox_Find.Controls.Add(this.Log_checkBox);
            this.groupBox_Find.Location = new System.Drawing.Point(12, 12);
            this.groupBox_Find.Name = "groupBox_Find";
            this.groupBox_Find.Size = new System.Drawing.Size(256, 43);
            this.groupBox_Find.TabIndex = 3;
            this.groupBox_Find.TabStop = false;
            this.groupBox_Find.Text = "Поиск пиков";
            // 
            // button2
            // 
            this.button2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.button2.Location = new System.Drawing.Point(6, 16);
            this.button2.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(96, 20);
            this.button2.TabIndex = 11;
            this.button2.Text = "Масштаб";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // Find3_button
            // 
            this.Find3_button.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.Find3_button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Find3_button.Location = new System.Drawing.Point(108, 16);
            this.Find3_button.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.Find3_button.Name = "Find2_button";
            this.Find3_button.Size = new System.Drawing.Size(27, 20);
            this.Find3_button.TabIndex = 12;
            this.Find3_button.Text = "72";
            this.Find3_button.UseVisualStyleBackColor = true;
            this.Find3_button.Click += new System.EventHandler(this.button3_Click);
            // 
            // Find2_button
            // 
            this.Find2_button.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.Find2_button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Find2_button.Location = new System.Drawing.Point(141, 16);
            this.Find2_button.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.Find2_button.Name = "Find3_button";
            this.Find2_button.Size = new System.Drawing.Size(27, 20);
            this.Find2_button.TabIndex = 13;
            this.Find2_button.Text = "74";
            this.Find2_button.UseVisualStyleBackColor = true;
            this.Find2_button.Click += new System.EventHandler(this.button4_Click);
            // 
            // Log_checkBox
            // 
            this.Log_checkBox.AutoSize = true;
            this.Log_checkBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Log_checkBox.Location = new System.Drawing.Point(174, 19);
            this.Log_checkBox.Name = "Log_checkBox";
            this.Log_checkBox.Size = new System.Drawing.Size(80, 17);
            this.Log_checkBox.TabIndex = 14;
            this.Log_checkBox.Text = "Отобр. Log(S)";
            this.Log_checkBox.UseVisualStyleBackColor = true;
            // 
            // GKS_NPF_Form
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(875, 546);
            this.Controls.Add(this.groupBox_Find);
            this.Controls.Add(this.tableLayoutPanel2);
            this.Controls.Add(this.zedGraphControl);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "GKS_NPF_Form";
            this.Text = "GKS NPF";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.GKS_NPF_Form_FormClosing);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.Gain_groupBox.ResumeLayout(false);
            this.Gain_groupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Gain_numericUpDown)).EndInit();
            this.groupBox_NOM.ResumeLayout(false);
            this.group_Curr.ResumeLayout(false);
            this.group_Curr.PerformLayout();
            this.groupBox_Find.ResumeLayout(false);
            this.groupBox_Find.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private ZedGraph.ZedGraphCursorControl zedGraphControl;
        private System.Windows.Forms.Panel tableLayoutPanel2;
        private System.Windows.Forms.GroupBox groupBox_NOM;
        private System.Windows.Forms.Button button5;
        private System.Windows.Forms.Button button8;
        private System.Windows.Forms.Button Find4_button;
        private System.Windows.Forms.GroupBox group_Curr;
        private System.Windows.Forms.CheckBox Auto_checkBox;
        private System.Windows.Forms.Button button6;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label lbl_Cursor;
        private System.Windows.Forms.Label label_FindedMax;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button7;
        private System.Windows.Forms.Label lbl_Dose;
        public System.Windows.Forms.NumericUpDown Gain_numericUpDown;
        public System.Windows.Forms.GroupBox Gain_groupBox;
        private System.Windows.Forms.GroupBox groupBox_Find;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button Find3_button;
        private System.Windows.Forms.Button Find2_button;
        private System.Windows.Forms.CheckBox Log_checkBox;
    }
}
