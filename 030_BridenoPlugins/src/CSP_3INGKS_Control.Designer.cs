namespace Brideno.Plugins
{
    partial class CSP_3INGKS_Control
    {
        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Код, автоматически созданный конструктором компонентов

        /// <summary>
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.labGKS = new System.Windows.Forms.Label();
            this.labelGkCode = new System.Windows.Forms.Label();
            this.GKS_Test = new System.Windows.Forms.CheckBox();
            this.labErrGKS = new System.Windows.Forms.Label();
            this.GKS_Gain = new System.Windows.Forms.NumericUpDown();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.button1 = new System.Windows.Forms.Button();
            this.testTime = new System.Windows.Forms.NumericUpDown();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.labelTestISNCounter = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.ISNGKS_Delay = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.labErrGKS2 = new System.Windows.Forms.Label();
            this.ISNGKS_Porog = new System.Windows.Forms.NumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.ISNGKS_Koef = new System.Windows.Forms.NumericUpDown();
            this.check_generator = new System.Windows.Forms.CheckBox();
            this.check_speedControl = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GKS_Gain)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.testTime)).BeginInit();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ISNGKS_Delay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ISNGKS_Porog)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ISNGKS_Koef)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.labGKS);
            this.groupBox1.Controls.Add(this.labelGkCode);
            this.groupBox1.Controls.Add(this.GKS_Test);
            this.groupBox1.Controls.Add(this.labErrGKS);
            this.groupBox1.Controls.Add(this.GKS_Gain);
            this.groupBox1.Location = new System.Drawing.Point(10, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(86, 123);
            this.groupBox1.TabIndex = 14;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Тестирование ЧЭ СПИ";
            // 
            // labGKS
            // 
            this.labGKS.AutoSize = true;
            this.labGKS.Location = new System.Drawing.Point(6, 105);
            this.labGKS.Name = "labGKS";
            this.labGKS.Size = new System.Drawing.Size(13, 13);
            this.labGKS.TabIndex = 8;
            this.labGKS.Text = "0";
            // 
            // labelGkCode
            // 
            this.labelGkCode.AutoSize = true;
            this.labelGkCode.Location = new System.Drawing.Point(3, 45);
            this.labelGkCode.Name = "labelGkCode";
            this.labelGkCode.Size = new System.Drawing.Size(57, 13);
            this.labelGkCode.TabIndex = 5;
            this.labelGkCode.Text = "00 [hex]";
            // 
            // GKS_Test
            // 
            this.GKS_Test.AutoSize = true;
            this.GKS_Test.Location = new System.Drawing.Point(6, 19);
            this.GKS_Test.Name = "GKS_Test";
            this.GKS_Test.Size = new System.Drawing.Size(50, 17);
            this.GKS_Test.TabIndex = 1;
            this.GKS_Test.Text = "КИСН";
            this.GKS_Test.UseVisualStyleBackColor = true;
            this.GKS_Test.CheckedChanged += new System.EventHandler(this.ValueChanged);
            // 
            // labErrGKS
            // 
            this.labErrGKS.AutoSize = true;
            this.labErrGKS.Location = new System.Drawing.Point(6, 87);
            this.labErrGKS.Name = "labErrGKS";
            this.labErrGKS.Size = new System.Drawing.Size(63, 13);
            this.labErrGKS.TabIndex = 4;
            this.labErrGKS.Text = "Ошибка АЦП";
            // 
            // GKS_Gain
            // 
            this.GKS_Gain.Location = new System.Drawing.Point(6, 64);
            this.GKS_Gain.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.GKS_Gain.Name = "GKS_Gain";
            this.GKS_Gain.Size = new System.Drawing.Size(63, 20);
            this.GKS_Gain.TabIndex = 0;
            this.GKS_Gain.ValueChanged += new System.EventHandler(this.ValueChanged);
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(9, 479);
            this.progressBar.Maximum = 40;
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(89, 22);
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBar.TabIndex = 13;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.button1);
            this.groupBox2.Controls.Add(this.testTime);
            this.groupBox2.Location = new System.Drawing.Point(7, 378);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(89, 95);
            this.groupBox2.TabIndex = 12;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Проверка         ";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(6, 63);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(80, 23);
            this.button1.TabIndex = 5;
            this.button1.Text = "Запуск";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.ButtonClick);
            // 
            // testTime
            // 
            this.testTime.DecimalPlaces = 2;
            this.testTime.Location = new System.Drawing.Point(6, 37);
            this.testTime.Maximum = new decimal(new int[] {
            300,
            0,
            0,
            0});
            this.testTime.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.testTime.Name = "testTime";
            this.testTime.Size = new System.Drawing.Size(63, 20);
            this.testTime.TabIndex = 2;
            this.testTime.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.labelTestISNCounter);
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Controls.Add(this.ISNGKS_Delay);
            this.groupBox3.Controls.Add(this.label5);
            this.groupBox3.Controls.Add(this.labErrGKS2);
            this.groupBox3.Controls.Add(this.ISNGKS_Porog);
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Controls.Add(this.ISNGKS_Koef);
            this.groupBox3.Controls.Add(this.check_generator);
            this.groupBox3.Controls.Add(this.check_speedControl);
            this.groupBox3.Location = new System.Drawing.Point(10, 132);
            this.groupBox3.Name = "ggB";
            this.groupBox3.Size = new System.Drawing.Size(86, 240);
            this.groupBox3.TabIndex = 15;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "     Проверка     ";
            // 
            // labelTestISNCounter
            // 
            this.labelTestISNCounter.AutoSize = true;
            this.labelTestISNCounter.Location = new System.Drawing.Point(9, 217);
            this.labelTestISNCounter.Name = "labelTestISNCounter";
            this.labelTestISNCounter.Size = new System.Drawing.Size(13, 13);
            this.labelTestISNCounter.TabIndex = 8;
            this.labelTestISNCounter.Text = "0";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 155);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(58, 13);
            this.label2.TabIndex = 13;
            this.label2.Text = "Код ТИСН:";
            // 
            // checkISNGKS_Dalay
            // 
            this.ISNGKS_Delay.Location = new System.Drawing.Point(9, 171);
            this.ISNGKS_Delay.Maximum = new decimal(new int[] {
            64,
            0,
            0,
            0});
            this.ISNGKS_Delay.Name = "checkISNGKS_Dalay";
            this.ISNGKS_Delay.Size = new System.Drawing.Size(63, 20);
            this.ISNGKS_Delay.TabIndex = 12;
            this.ISNGKS_Delay.ValueChanged += new System.EventHandler(this.ValueChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 110);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(38, 13);
            this.label5.TabIndex = 11;
            this.label5.Text = "Смещ";
            // 
            // labErrGKS2
            // 
            this.labErrGKS2.AutoSize = true;
            this.labErrGKS2.Location = new System.Drawing.Point(9, 198);
            this.labErrGKS2.Name = "labErrGKS2";
            this.labErrGKS2.Size = new System.Drawing.Size(63, 13);
            this.labErrGKS2.TabIndex = 4;
            this.labErrGKS2.Text = "Ошибка АЦП";
            // 
            // ISNGKS_Porog
            // 
            this.ISNGKS_Porog.Location = new System.Drawing.Point(9, 126);
            this.ISNGKS_Porog.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.ISNGKS_Porog.Name = "ISNGKS_Porog";
            this.ISNGKS_Porog.Size = new System.Drawing.Size(63, 20);
            this.ISNGKS_Porog.TabIndex = 10;
            this.ISNGKS_Porog.ValueChanged += new System.EventHandler(this.ValueChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(6, 67);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(52, 13);
            this.label8.TabIndex = 9;
            this.label8.Text = "Код ГК:";
            // 
            // ISNGKS_Koef
            // 
            this.ISNGKS_Koef.Location = new System.Drawing.Point(9, 83);
            this.ISNGKS_Koef.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.ISNGKS_Koef.Name = "ISNGKS_Koef";
            this.ISNGKS_Koef.Size = new System.Drawing.Size(63, 20);
            this.ISNGKS_Koef.TabIndex = 8;
            this.ISNGKS_Koef.ValueChanged += new System.EventHandler(this.ValueChanged);
            // 
            // check_generator
            // 
            this.check_generator.AutoSize = true;
            this.check_generator.Location = new System.Drawing.Point(9, 42);
            this.check_generator.Name = "check_generator";
            this.check_generator.Size = new System.Drawing.Size(79, 17);
            this.check_generator.TabIndex = 3;
            this.check_generator.Text = "Генератор";
            this.check_generator.UseVisualStyleBackColor = true;
            this.check_generator.CheckedChanged += new System.EventHandler(this.ValueChanged);
            // 
            // check_speedControl
            // 
            this.check_speedControl.AutoSize = true;
            this.check_speedControl.Location = new System.Drawing.Point(9, 19);
            this.check_speedControl.Name = "check_speedControl";
            this.check_speedControl.Size = new System.Drawing.Size(50, 17);
            this.check_speedControl.TabIndex = 2;
            this.check_speedControl.Text = "КИСН";
            this.check_speedControl.UseVisualStyleBackColor = true;
            this.check_speedControl.CheckedChanged += new System.EventHandler(this.ValueChanged);
            // 
            // PluginControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.groupBox2);
            this.Name = "CSP_3INGKS";
            this.Size = new System.Drawing.Size(104, 518);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GKS_Gain)).EndInit();
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.testTime)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ISNGKS_Delay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ISNGKS_Porog)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ISNGKS_Koef)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label labGKS;
        private System.Windows.Forms.Label labelGkCode;
        private System.Windows.Forms.CheckBox GKS_Test;
        private System.Windows.Forms.Label labErrGKS;
        private System.Windows.Forms.NumericUpDown GKS_Gain;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.NumericUpDown testTime;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label labelTestISNCounter;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown ISNGKS_Delay;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label labErrGKS2;
        private System.Windows.Forms.NumericUpDown ISNGKS_Porog;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.NumericUpDown ISNGKS_Koef;
        private System.Windows.Forms.CheckBox check_generator;
        private System.Windows.Forms.CheckBox check_speedControl;
    }
}
