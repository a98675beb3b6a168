using System;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    partial class Zas_TSH_OPV_Control
    {
        private ComboBox tabConfig;
        private Button button1;
        private GroupBox gbStartRng;
        private NumericUpDown nudStartRng;
        private GroupBox gbDevice;
        private GroupBox groupBox1;
        private ProgressBar progressBar1;
        private NumericUpDown nudDelay;
        private Label label11;
        private NumericUpDown nudGain;
        private Label label15;
        private NumericUpDown nudDelay2;
        private Label label12;
        private Label label14;
        private GroupBox gbThreshold;
        private NumericUpDown nudThreshold;
        private Button btnConfiguration;
        private Label laTorIK;
        private Panel panel1;
        private GroupBox gbType;
        private RadioButton radioButton1;
        private RadioButton rbDepthMode;

        #region Component Designer generated code

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            this.tabConfig = new ComboBox();
            this.button1 = new Button();
            this.gbStartRng = new GroupBox();
            this.nudStartRng = new NumericUpDown();
            this.gbDevice = new GroupBox();
            this.groupBox1 = new GroupBox();
            this.progressBar1 = new ProgressBar();
            this.nudDelay = new NumericUpDown();
            this.label11 = new Label();
            this.nudGain = new NumericUpDown();
            this.label15 = new Label();
            this.nudDelay2 = new NumericUpDown();
            this.label12 = new Label();
            this.label14 = new Label();
            this.gbThreshold = new GroupBox();
            this.nudThreshold = new NumericUpDown();
            this.btnConfiguration = new Button();
            this.laTorIK = new Label();
            this.panel1 = new Panel();
            this.gbType = new GroupBox();
            this.radioButton1 = new RadioButton();
            this.rbDepthMode = new RadioButton();
            this.gbStartRng.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudStartRng)).BeginInit();
            this.gbDevice.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudDelay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudGain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDelay2)).BeginInit();
            this.gbThreshold.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudThreshold)).BeginInit();
            this.panel1.SuspendLayout();
            this.gbType.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabConfig
            // 
            this.tabConfig.DropDownStyle = ComboBoxStyle.DropDownList;
            this.tabConfig.FormattingEnabled = true;
            this.tabConfig.Items.AddRange(new object[] {"Броня Тандем", "Зефир Тандем", "Зефир (ЗВ)" });
            this.tabConfig.Location = new System.Drawing.Point(7, 19);
            this.tabConfig.Name = "tabConfig";
            this.tabConfig.Size = new System.Drawing.Size(121, 21);
            this.tabConfig.TabIndex = 0;
            this.tabConfig.SelectedIndexChanged += new System.EventHandler(this.tabConfig_SelectedIndexChanged);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(37, 333);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 2;
            this.button1.Text = "Загрузить";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.btnAmplitude_Click);
            // 
            // gbStartRng
            // 
            this.gbStartRng.Controls.Add(this.nudStartRng);
            this.gbStartRng.Location = new System.Drawing.Point(3, 59);
            this.gbStartRng.Name = "gbStartRng";
            this.gbStartRng.Size = new System.Drawing.Size(137, 46);
            this.gbStartRng.TabIndex = 4;
            this.gbStartRng.TabStop = false;
            this.gbStartRng.Text = "НРК (НДВА), мм";
            // 
            // nudStartRng
            // 
            this.nudStartRng.DecimalPlaces = 1;
            this.nudStartRng.Location = new System.Drawing.Point(53, 19);
            this.nudStartRng.Maximum = new decimal(new int[] { 150, 0, 0, 0 });
            this.nudStartRng.Minimum = new decimal(new int[] { 50, 0, 0, 0 });
            this.nudStartRng.Name = "nudSi1StartRange";
            this.nudStartRng.Size = new System.Drawing.Size(77, 20);
            this.nudStartRng.TabIndex = 0;
            this.nudStartRng.Value = new decimal(new int[] { 50, 0, 0, 0 });
            this.nudStartRng.ValueChanged += new System.EventHandler(this.UpdateDAC);
            // 
            // gbDevice
            // 
            this.gbDevice.Controls.Add(this.tabConfig);
            this.gbDevice.Location = new System.Drawing.Point(3, 3);
            this.gbDevice.Name = "gbContainer";
            this.gbDevice.Size = new System.Drawing.Size(137, 50);
            this.gbDevice.TabIndex = 5;
            this.gbDevice.TabStop = false;
            this.gbDevice.Text = "Управление прибором";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.progressBar1);
            this.groupBox1.Controls.Add(this.nudDelay);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Controls.Add(this.nudGain);
            this.groupBox1.Controls.Add(this.label15);
            this.groupBox1.Controls.Add(this.nudDelay2);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.label14);
            this.groupBox1.Location = new System.Drawing.Point(3, 111);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(140, 136);
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Амплитуда";
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(53, 53);
            this.progressBar1.Maximum = 32768;
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(77, 23);
            this.progressBar1.TabIndex = 2;
            // 
            // nudDelay
            // 
            this.nudDelay.Location = new System.Drawing.Point(53, 109);
            this.nudDelay.Maximum = new decimal(new int[] { 2560, 0, 0, 0 });
            this.nudDelay.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
            this.nudDelay.Name = "nudDelay";
            this.nudDelay.Size = new System.Drawing.Size(77, 20);
            this.nudDelay.TabIndex = 1;
            this.nudDelay.Value = new decimal(new int[] { 10, 0, 0, 0 });
            this.nudDelay.ValueChanged += new System.EventHandler(this.Control_ValueChanged);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(16, 111);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(30, 13);
            this.label11.TabIndex = 0;
            this.label11.Text = "Контроль СОД";
            // 
            // nudGain
            // 
            this.nudGain.Location = new System.Drawing.Point(53, 83);
            this.nudGain.Maximum = new decimal(new int[] { 2560, 0, 0, 0 });
            this.nudGain.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
            this.nudGain.Name = "nudSiCh1Agn";
            this.nudGain.Size = new System.Drawing.Size(77, 20);
            this.nudGain.TabIndex = 1;
            this.nudGain.Value = new decimal(new int[] { 10, 0, 0, 0 });
            this.nudGain.ValueChanged += new System.EventHandler(this.Control_ValueChanged);
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(16, 85);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(21, 13);
            this.label15.TabIndex = 0;
            this.label15.Text = "Зефир";
            // 
            // nudDelay2
            // 
            this.nudDelay2.Location = new System.Drawing.Point(53, 27);
            this.nudDelay2.Maximum = new decimal(new int[] { 2560, 0, 0, 0 });
            this.nudDelay2.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
            this.nudDelay2.Name = "nudZbSiSkd";
            this.nudDelay2.Size = new System.Drawing.Size(77, 20);
            this.nudDelay2.TabIndex = 1;
            this.nudDelay2.Value = new decimal(new int[] { 10, 0, 0, 0 });
            this.nudDelay2.ValueChanged += new System.EventHandler(this.Control_ValueChanged);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(16, 57);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(30, 13);
            this.label12.TabIndex = 0;
            this.label12.Text = "Измерение ВАК";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(16, 29);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(33, 13);
            this.label14.TabIndex = 0;
            this.label14.Text = "Броня Тандем";
            // 
            // gbThreshold
            // 
            this.gbThreshold.Controls.Add(this.nudThreshold);
            this.gbThreshold.Location = new System.Drawing.Point(3, 253);
            this.gbThreshold.Name = "gbThreshold";
            this.gbThreshold.Size = new System.Drawing.Size(137, 45);
            this.gbThreshold.TabIndex = 4;
            this.gbThreshold.TabStop = false;
            this.gbThreshold.Text = "Порог";
            // 
            // nudThreshold
            // 
            this.nudThreshold.Location = new System.Drawing.Point(50, 19);
            this.nudThreshold.Maximum = new decimal(new int[] { 59, 0, 0, 0 });
            this.nudThreshold.Minimum = new decimal(new int[] { 7, 0, 0, 0 });
            this.nudThreshold.Name = "nudSiCh1Thr";
            this.nudThreshold.Size = new System.Drawing.Size(75, 20);
            this.nudThreshold.TabIndex = 0;
            this.nudThreshold.Value = new decimal(new int[] { 10, 0, 0, 0 });
            this.nudThreshold.ValueChanged += new System.EventHandler(this.UpdateThreshold);
            // 
            // btnConfiguration
            // 
            this.btnConfiguration.Location = new System.Drawing.Point(3, 304);
            this.btnConfiguration.Name = "btnConfiguration";
            this.btnConfiguration.Size = new System.Drawing.Size(137, 23);
            this.btnConfiguration.TabIndex = 7;
            this.btnConfiguration.Text = "Конфигурация алгоритмов";
            this.btnConfiguration.UseVisualStyleBackColor = true;
            this.btnConfiguration.Click += new System.EventHandler(this.btnConfiguration_Click);
            // 
            // laTorIK
            // 
            this.laTorIK.ForeColor = System.Drawing.Color.Red;
            this.laTorIK.Location = new System.Drawing.Point(10, 369);
            this.laTorIK.Name = "laTorIK";
            this.laTorIK.Size = new System.Drawing.Size(133, 44);
            this.laTorIK.TabIndex = 8;
            this.laTorIK.Text = "ВРУ ОБЕЗЛИЧЕНО";
            this.laTorIK.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.laTorIK.Visible = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.gbDevice);
            this.panel1.Controls.Add(this.button1);
            this.panel1.Controls.Add(this.btnConfiguration);
            this.panel1.Controls.Add(this.gbStartRng);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Controls.Add(this.gbThreshold);
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(149, 363);
            this.panel1.TabIndex = 9;
            // 
            // gbType
            // 
            this.gbType.Controls.Add(this.radioButton1);
            this.gbType.Controls.Add(this.rbDepthMode);
            this.gbType.Location = new System.Drawing.Point(13, 420);
            this.gbType.Name = "gbType";
            this.gbType.Size = new System.Drawing.Size(126, 68);
            this.gbType.TabIndex = 10;
            this.gbType.TabStop = false;
            this.gbType.Text = "Режим контроля";
            // 
            // radioButton1
            // 
            this.radioButton1.AutoSize = true;
            this.radioButton1.Location = new System.Drawing.Point(6, 42);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(75, 17);
            this.radioButton1.TabIndex = 1;
            this.radioButton1.Text = "Режим измерения для ВАК";
            this.radioButton1.UseVisualStyleBackColor = true;
            this.radioButton1.CheckedChanged += new System.EventHandler(this.NormalMode_CheckedChanged);
            // 
            // rbDepthMode
            // 
            this.rbDepthMode.AutoSize = true;
            this.rbDepthMode.Checked = true;
            this.rbDepthMode.Location = new System.Drawing.Point(6, 19);
            this.rbDepthMode.Name = "rbDepthMode";
            this.rbDepthMode.Size = new System.Drawing.Size(97, 17);
            this.rbDepthMode.TabIndex = 0;
            this.rbDepthMode.TabStop = true;
            this.rbDepthMode.Text = "Режим измерения для СОД";
            this.rbDepthMode.UseVisualStyleBackColor = true;
            this.rbDepthMode.CheckedChanged += new System.EventHandler(this.NormalMode_CheckedChanged);
            // 
            // Zas_TSH_OPV_Control
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.gbType);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.laTorIK);
            this.Name = "XD";
            this.Size = new System.Drawing.Size(155, 496);
            this.Tag = "Zas_TSH_OPV";
            this.gbStartRng.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudStartRng)).EndInit();
            this.gbDevice.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudDelay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudGain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDelay2)).EndInit();
            this.gbThreshold.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudThreshold)).EndInit();
            this.panel1.ResumeLayout(false);
            this.gbType.ResumeLayout(false);
            this.gbType.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
