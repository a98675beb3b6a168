namespace Brideno.Plugins
{
    partial class Lannolix2StatusForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Lannolix2StatusForm));
            this.MTReceiveSet_button = new System.Windows.Forms.Button();
            this.MTRecord_checkBox = new System.Windows.Forms.CheckBox();
            this.VikizOn_checkBox = new System.Windows.Forms.CheckBox();
            this.MAK_GAIN_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.MAK_GAIN_button = new System.Windows.Forms.Button();
            this.GGKOpen_checkBox = new System.Windows.Forms.CheckBox();
            this.GGKClose_checkBox = new System.Windows.Forms.CheckBox();
            this.UI_label = new System.Windows.Forms.Label();
            this.Mks_groupBox = new System.Windows.Forms.GroupBox();
            this.MKS6_checkBox = new System.Windows.Forms.CheckBox();
            this.MKS4_checkBox = new System.Windows.Forms.CheckBox();
            this.MKS2_checkBox = new System.Windows.Forms.CheckBox();
            this.Config_button = new System.Windows.Forms.Button();
            this.CheckReceive_timer = new System.Windows.Forms.Timer(this.components);
            this.Speed_comboBox = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.Manual_button = new System.Windows.Forms.Button();
            this.KISCurves_label = new System.Windows.Forms.Label();
            this.Asm1On_button = new System.Windows.Forms.Button();
            this.OpenCloseTime_label = new System.Windows.Forms.Label();
            this.OpenCloseTime_timer = new System.Windows.Forms.Timer(this.components);
            this.GGK_Status = new Brideno.Plugins.Lannolix2.Lannolix2AnswerStatusControl();
            this.MAK10_Status = new Brideno.Plugins.Lannolix2.Lannolix2AnswerStatusControl();
            this.Adapter_Status = new Brideno.Plugins.Lannolix2.Lannolix2AnswerStatusControl();
            this.PRKL_Status = new Brideno.Plugins.Lannolix2.Lannolix2AnswerStatusControl();
            this.GKS_Status = new Brideno.Plugins.Lannolix2.Lannolix2AnswerStatusControl();
            this.MON_Status = new Brideno.Plugins.Lannolix2.Lannolix2AnswerStatusControl();
            this.MT_Status = new Brideno.Plugins.Lannolix2.Lannolix2AnswerStatusControl();
            ((System.ComponentModel.ISupportInitialize)(this.MAK_GAIN_numericUpDown)).BeginInit();
            this.Mks_groupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // MTReceiveSet_button
            // 
            this.MTReceiveSet_button.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.MTReceiveSet_button.Location = new System.Drawing.Point(165, 135);
            this.MTReceiveSet_button.Name = "MTReceiveSet_button";
            this.MTReceiveSet_button.Size = new System.Drawing.Size(128, 26);
            this.MTReceiveSet_button.TabIndex = 1;
            this.MTReceiveSet_button.Text = "Настройка связи";
            this.MTReceiveSet_button.UseVisualStyleBackColor = true;
            this.MTReceiveSet_button.Click += new System.EventHandler(this.MTReceiveSet_button_Click);
            // 
            // MTRecord_checkBox
            // 
            this.MTRecord_checkBox.Appearance = System.Windows.Forms.Appearance.Button;
            this.MTRecord_checkBox.AutoSize = true;
            this.MTRecord_checkBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.MTRecord_checkBox.Location = new System.Drawing.Point(94, 135);
            this.MTRecord_checkBox.Name = "MTRecord_checkBox";
            this.MTRecord_checkBox.Size = new System.Drawing.Size(65, 26);
            this.MTRecord_checkBox.TabIndex = 2;
            this.MTRecord_checkBox.Text = "Запись";
            this.MTRecord_checkBox.UseVisualStyleBackColor = true;
            this.MTRecord_checkBox.CheckedChanged += new System.EventHandler(this.MTRecord_checkBox_CheckedChanged);
            // 
            // VikizOn_checkBox
            // 
            this.VikizOn_checkBox.Appearance = System.Windows.Forms.Appearance.Button;
            this.VikizOn_checkBox.AutoSize = true;
            this.VikizOn_checkBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.VikizOn_checkBox.Location = new System.Drawing.Point(542, 419);
            this.VikizOn_checkBox.Name = "VikizOn_checkBox";
            this.VikizOn_checkBox.Size = new System.Drawing.Size(85, 26);
            this.VikizOn_checkBox.TabIndex = 3;
            this.VikizOn_checkBox.Text = "Вкл Викиз";
            this.VikizOn_checkBox.UseVisualStyleBackColor = true;
            this.VikizOn_checkBox.CheckedChanged += new System.EventHandler(this.VikizOn_checkBox_CheckedChanged);
            // 
            // MAK_GAIN_numericUpDown
            // 
            this.MAK_GAIN_numericUpDown.Location = new System.Drawing.Point(84, 22);
            this.MAK_GAIN_numericUpDown.Maximum = new decimal(new int[] {
            7,
            0,
            0,
            0});
            this.MAK_GAIN_numericUpDown.Name = "MAK_GAIN_numericUpDown";
            this.MAK_GAIN_numericUpDown.Size = new System.Drawing.Size(35, 20);
            this.MAK_GAIN_numericUpDown.TabIndex = 4;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label1.Location = new System.Drawing.Point(10, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 16);
            this.label1.TabIndex = 5;
            this.label1.Text = "Усиление";
            // 
            // MAK_GAIN_button
            // 
            this.MAK_GAIN_button.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.MAK_GAIN_button.Location = new System.Drawing.Point(126, 19);
            this.MAK_GAIN_button.Name = "MAK_GAIN_button";
            this.MAK_GAIN_button.Size = new System.Drawing.Size(97, 26);
            this.MAK_GAIN_button.TabIndex = 6;
            this.MAK_GAIN_button.Text = "Установить";
            this.MAK_GAIN_button.UseVisualStyleBackColor = true;
            this.MAK_GAIN_button.Click += new System.EventHandler(this.MAK_GAIN_button_Click);
            // 
            // GGKOpen_checkBox
            // 
            this.GGKOpen_checkBox.Appearance = System.Windows.Forms.Appearance.Button;
            this.GGKOpen_checkBox.AutoSize = true;
            this.GGKOpen_checkBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.GGKOpen_checkBox.Location = new System.Drawing.Point(450, 135);
            this.GGKOpen_checkBox.Name = "GGKOpen_checkBox";
            this.GGKOpen_checkBox.Size = new System.Drawing.Size(89, 26);
            this.GGKOpen_checkBox.TabIndex = 7;
            this.GGKOpen_checkBox.Text = "Раскрытие";
            this.GGKOpen_checkBox.UseVisualStyleBackColor = true;
            this.GGKOpen_checkBox.CheckedChanged += new System.EventHandler(this.GGKOpen_checkBox_CheckedChanged);
            this.GGKOpen_checkBox.Click += new System.EventHandler(this.GGKOpen_checkBox_Click);
            // 
            // GGKClose_checkBox
            // 
            this.GGKClose_checkBox.Appearance = System.Windows.Forms.Appearance.Button;
            this.GGKClose_checkBox.AutoSize = true;
            this.GGKClose_checkBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.GGKClose_checkBox.Location = new System.Drawing.Point(545, 135);
            this.GGKClose_checkBox.Name = "GGKClose_checkBox";
            this.GGKClose_checkBox.Size = new System.Drawing.Size(82, 26);
            this.GGKClose_checkBox.TabIndex = 7;
            this.GGKClose_checkBox.Text = "Закрытие";
            this.GGKClose_checkBox.UseVisualStyleBackColor = true;
            this.GGKClose_checkBox.CheckedChanged += new System.EventHandler(this.GGKClose_checkBox_CheckedChanged);
            this.GGKClose_checkBox.Click += new System.EventHandler(this.GGKClose_checkBox_Click);
            // 
            // UI_label
            // 
            this.UI_label.AutoSize = true;
            this.UI_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.UI_label.Location = new System.Drawing.Point(500, 113);
            this.UI_label.Name = "UI_label";
            this.UI_label.Size = new System.Drawing.Size(72, 13);
            this.UI_label.TabIndex = 8;
            this.UI_label.Text = "U = 0; I = 0";
            // 
            // Mks_groupBox
            // 
            this.Mks_groupBox.Controls.Add(this.MKS6_checkBox);
            this.Mks_groupBox.Controls.Add(this.MKS4_checkBox);
            this.Mks_groupBox.Controls.Add(this.MKS2_checkBox);
            this.Mks_groupBox.Controls.Add(this.MAK_GAIN_button);
            this.Mks_groupBox.Controls.Add(this.MAK_GAIN_numericUpDown);
            this.Mks_groupBox.Controls.Add(this.label1);
            this.Mks_groupBox.Location = new System.Drawing.Point(74, 382);
            this.Mks_groupBox.Name = "Mks_groupBox";
            this.Mks_groupBox.Size = new System.Drawing.Size(229, 83);
            this.Mks_groupBox.TabIndex = 9;
            this.Mks_groupBox.TabStop = false;
            // 
            // MKS6_checkBox
            // 
            this.MKS6_checkBox.Appearance = System.Windows.Forms.Appearance.Button;
            this.MKS6_checkBox.AutoSize = true;
            this.MKS6_checkBox.Location = new System.Drawing.Point(110, 54);
            this.MKS6_checkBox.Name = "MKS6_checkBox";
            this.MKS6_checkBox.Size = new System.Drawing.Size(46, 23);
            this.MKS6_checkBox.TabIndex = 7;
            this.MKS6_checkBox.Tag = "2";
            this.MKS6_checkBox.Text = "6 мкс";
            this.MKS6_checkBox.UseVisualStyleBackColor = true;
            this.MKS6_checkBox.Click += new System.EventHandler(this.Mks2_button_Click);
            // 
            // MKS4_checkBox
            // 
            this.MKS4_checkBox.Appearance = System.Windows.Forms.Appearance.Button;
            this.MKS4_checkBox.AutoSize = true;
            this.MKS4_checkBox.Location = new System.Drawing.Point(58, 54);
            this.MKS4_checkBox.Name = "MKS4_checkBox";
            this.MKS4_checkBox.Size = new System.Drawing.Size(46, 23);
            this.MKS4_checkBox.TabIndex = 7;
            this.MKS4_checkBox.Tag = "1";
            this.MKS4_checkBox.Text = "4 мкс";
            this.MKS4_checkBox.UseVisualStyleBackColor = true;
            this.MKS4_checkBox.Click += new System.EventHandler(this.Mks2_button_Click);
            // 
            // MKS2_checkBox
            // 
            this.MKS2_checkBox.Appearance = System.Windows.Forms.Appearance.Button;
            this.MKS2_checkBox.AutoSize = true;
            this.MKS2_checkBox.Checked = true;
            this.MKS2_checkBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MKS2_checkBox.Location = new System.Drawing.Point(6, 54);
            this.MKS2_checkBox.Name = "MKS2_checkBox";
            this.MKS2_checkBox.Size = new System.Drawing.Size(46, 23);
            this.MKS2_checkBox.TabIndex = 7;
            this.MKS2_checkBox.Tag = "0";
            this.MKS2_checkBox.Text = "2 мкс";
            this.MKS2_checkBox.UseVisualStyleBackColor = true;
            this.MKS2_checkBox.CheckedChanged += new System.EventHandler(this.MKS2_checkBox_CheckedChanged);
            this.MKS2_checkBox.Click += new System.EventHandler(this.Mks2_button_Click);
            // 
            // Config_button
            // 
            this.Config_button.Location = new System.Drawing.Point(12, 476);
            this.Config_button.Name = "Config_button";
            this.Config_button.Size = new System.Drawing.Size(75, 23);
            this.Config_button.TabIndex = 10;
            this.Config_button.Text = "Параметры";
            this.Config_button.UseVisualStyleBackColor = true;
            this.Config_button.Click += new System.EventHandler(this.Config_button_Click);
            // 
            // CheckReceive_timer
            // 
            this.CheckReceive_timer.Enabled = true;
            this.CheckReceive_timer.Interval = 2000;
            this.CheckReceive_timer.Tick += new System.EventHandler(this.CheckReceive_timer_Tick);
            // 
            // Speed_comboBox
            // 
            this.Speed_comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Speed_comboBox.FormattingEnabled = true;
            this.Speed_comboBox.Items.AddRange(new object[] {
            "100 Кбит/с",
            "75 Кбит/с",
            "50 Кбит/с"});
            this.Speed_comboBox.Location = new System.Drawing.Point(206, 107);
            this.Speed_comboBox.Name = "Speed_comboBox";
            this.Speed_comboBox.Size = new System.Drawing.Size(87, 21);
            this.Speed_comboBox.TabIndex = 11;
            this.Speed_comboBox.SelectedIndexChanged += new System.EventHandler(this.Speed_comboBox_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(203, 91);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(55, 13);
            this.label2.TabIndex = 12;
            this.label2.Text = "Скорость";
            // 
            // Manual_button
            // 
            this.Manual_button.Location = new System.Drawing.Point(94, 476);
            this.Manual_button.Name = "Manual_button";
            this.Manual_button.Size = new System.Drawing.Size(120, 23);
            this.Manual_button.TabIndex = 13;
            this.Manual_button.Text = "Ручное упрвление";
            this.Manual_button.UseVisualStyleBackColor = true;
            this.Manual_button.Click += new System.EventHandler(this.Manual_button_Click);
            // 
            // KISCurves_label
            // 
            this.KISCurves_label.AutoSize = true;
            this.KISCurves_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.KISCurves_label.Location = new System.Drawing.Point(320, 417);
            this.KISCurves_label.Name = "KISCurves_label";
            this.KISCurves_label.Size = new System.Drawing.Size(84, 20);
            this.KISCurves_label.TabIndex = 14;
            this.KISCurves_label.Text = "KISCurves";
            // 
            // Asm1On_button
            // 
            this.Asm1On_button.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Asm1On_button.Location = new System.Drawing.Point(494, 353);
            this.Asm1On_button.Name = "Asm1On_button";
            this.Asm1On_button.Size = new System.Drawing.Size(62, 24);
            this.Asm1On_button.TabIndex = 15;
            this.Asm1On_button.Text = "Вкл. Сб1";
            this.Asm1On_button.UseVisualStyleBackColor = true;
            this.Asm1On_button.Click += new System.EventHandler(this.Asm1On_button_Click);
            // 
            // OpenCloseTime_label
            // 
            this.OpenCloseTime_label.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.OpenCloseTime_label.AutoSize = true;
            this.OpenCloseTime_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.OpenCloseTime_label.Location = new System.Drawing.Point(320, 474);
            this.OpenCloseTime_label.Name = "OpenCloseTime_label";
            this.OpenCloseTime_label.Size = new System.Drawing.Size(34, 20);
            this.OpenCloseTime_label.TabIndex = 16;
            this.OpenCloseTime_label.Text = "0:0";
            this.OpenCloseTime_label.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // OpenCloseTime_timer
            // 
            this.OpenCloseTime_timer.Interval = 1000;
            this.OpenCloseTime_timer.Tick += new System.EventHandler(this.OpenCloseTime_timer_Tick);
            // 
            // GGK_Status
            // 
            this.GGK_Status.Caption = "ГГК";
            this.GGK_Status.Location = new System.Drawing.Point(315, 12);
            this.GGK_Status.Name = "GGK_Status";
            this.GGK_Status.Size = new System.Drawing.Size(323, 158);
            this.GGK_Status.StatusVisible = true;
            this.GGK_Status.TabIndex = 0;
            // 
            // MAK10_Status
            // 
            this.MAK10_Status.Caption = "МАК-10";
            this.MAK10_Status.Location = new System.Drawing.Point(12, 288);
            this.MAK10_Status.Name = "MAK10_Status";
            this.MAK10_Status.Size = new System.Drawing.Size(295, 182);
            this.MAK10_Status.StatusVisible = false;
            this.MAK10_Status.TabIndex = 0;
            // 
            // Adapter_Status
            // 
            this.Adapter_Status.Caption = "Адаптер";
            this.Adapter_Status.Location = new System.Drawing.Point(315, 289);
            this.Adapter_Status.Name = "Adapter_Status";
            this.Adapter_Status.Size = new System.Drawing.Size(320, 182);
            this.Adapter_Status.StatusVisible = true;
            this.Adapter_Status.TabIndex = 0;
            // 
            // PRKL_Status
            // 
            this.PRKL_Status.Caption = "ПРКЛ";
            this.PRKL_Status.Location = new System.Drawing.Point(315, 176);
            this.PRKL_Status.Name = "PRKL_Status";
            this.PRKL_Status.Size = new System.Drawing.Size(320, 106);
            this.PRKL_Status.StatusVisible = true;
            this.PRKL_Status.TabIndex = 0;
            // 
            // GKS_Status
            // 
            this.GKS_Status.Caption = "ГКС";
            this.GKS_Status.Location = new System.Drawing.Point(12, 232);
            this.GKS_Status.Name = "GKS_Status";
            this.GKS_Status.Size = new System.Drawing.Size(295, 50);
            this.GKS_Status.StatusVisible = false;
            this.GKS_Status.TabIndex = 0;
            // 
            // MON_Status
            // 
            this.MON_Status.Caption = "МОН";
            this.MON_Status.Location = new System.Drawing.Point(12, 176);
            this.MON_Status.Name = "MON_Status";
            this.MON_Status.Size = new System.Drawing.Size(295, 50);
            this.MON_Status.StatusVisible = false;
            this.MON_Status.TabIndex = 0;
            // 
            // MT_Status
            // 
            this.MT_Status.Caption = "MT";
            this.MT_Status.Location = new System.Drawing.Point(12, 12);
            this.MT_Status.Name = "MT_Status";
            this.MT_Status.Size = new System.Drawing.Size(295, 158);
            this.MT_Status.StatusVisible = true;
            this.MT_Status.TabIndex = 0;
            // 
            // Lannolix2StatusForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(647, 500);
            this.Controls.Add(this.OpenCloseTime_label);
            this.Controls.Add(this.Asm1On_button);
            this.Controls.Add(this.KISCurves_label);
            this.Controls.Add(this.Manual_button);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.Speed_comboBox);
            this.Controls.Add(this.Config_button);
            this.Controls.Add(this.Mks_groupBox);
            this.Controls.Add(this.UI_label);
            this.Controls.Add(this.GGKClose_checkBox);
            this.Controls.Add(this.GGKOpen_checkBox);
            this.Controls.Add(this.VikizOn_checkBox);
            this.Controls.Add(this.MTRecord_checkBox);
            this.Controls.Add(this.MTReceiveSet_button);
            this.Controls.Add(this.GGK_Status);
            this.Controls.Add(this.MAK10_Status);
            this.Controls.Add(this.Adapter_Status);
            this.Controls.Add(this.PRKL_Status);
            this.Controls.Add(this.GKS_Status);
            this.Controls.Add(this.MON_Status);
            this.Controls.Add(this.MT_Status);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "Lannolix2StatusForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Состояние Магис-2";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Lannolix2StatusForm_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.MAK_GAIN_numericUpDown)).EndInit();
            this.Mks_groupBox.ResumeLayout(false);
            this.Mks_groupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Brideno.Plugins.Lannolix2.Lannolix2AnswerStatusControl MT_Status;
        private Brideno.Plugins.Lannolix2.Lannolix2AnswerStatusControl MON_Status;
        private Brideno.Plugins.Lannolix2.Lannolix2AnswerStatusControl GKS_Status;
        private Brideno.Plugins.Lannolix2.Lannolix2AnswerStatusControl PRKL_Status;
        private Brideno.Plugins.Lannolix2.Lannolix2AnswerStatusControl Adapter_Status;
        private Brideno.Plugins.Lannolix2.Lannolix2AnswerStatusControl GGK_Status;
        private Brideno.Plugins.Lannolix2.Lannolix2AnswerStatusControl MAK10_Status;
        private System.Windows.Forms.Button MTReceiveSet_button;
        private System.Windows.Forms.CheckBox MTRecord_checkBox;
        private System.Windows.Forms.CheckBox VikizOn_checkBox;
        private System.Windows.Forms.NumericUpDown MAK_GAIN_numericUpDown;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button MAK_GAIN_button;
        private System.Windows.Forms.Label UI_label;
        private System.Windows.Forms.GroupBox Mks_groupBox;
        private System.Windows.Forms.CheckBox MKS6_checkBox;
        private System.Windows.Forms.CheckBox MKS4_checkBox;
        private System.Windows.Forms.CheckBox MKS2_checkBox;
        private System.Windows.Forms.Button Config_button;
        private System.Windows.Forms.Timer CheckReceive_timer;
        private System.Windows.Forms.ComboBox Speed_comboBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button Manual_button;
        public System.Windows.Forms.CheckBox GGKOpen_checkBox;
        public System.Windows.Forms.CheckBox GGKClose_checkBox;
        bool ggkPesent = false;
        bool kisPreseent = false;
        public bool CLOSING = false;
        public bool OPENING = false;
        private System.Windows.Forms.Label KISCurves_label;
        private System.Windows.Forms.Button Asm1On_button;
        private System.Windows.Forms.Label OpenCloseTime_label;
        private System.Windows.Forms.Timer OpenCloseTime_timer;
    }
}
