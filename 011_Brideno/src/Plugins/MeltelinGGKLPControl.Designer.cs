namespace Brideno.Plugins
{
    partial class MeltelinGGKLPControl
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

        #region Код, автоматически созданный конструктором компонентов

        /// <summary> 
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MeltelinGGKLPControl));
            this.gbCounter = new System.Windows.Forms.GroupBox();
            this.btnCount = new System.Windows.Forms.Button();
            this.lblResult = new System.Windows.Forms.Label();
            this.btnReset = new System.Windows.Forms.Button();
            this.btnStop = new System.Windows.Forms.Button();
            this.lblCount = new System.Windows.Forms.Label();
            this.lblCounter = new System.Windows.Forms.Label();
            this.gbManualSettings = new System.Windows.Forms.GroupBox();
            this.nudResistorCount = new System.Windows.Forms.NumericUpDown();
            this.chbTemperatureEnabled = new System.Windows.Forms.CheckBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tmrTesting = new System.Windows.Forms.Timer(this.components);
            this.gbCounter.SuspendLayout();
            this.gbManualSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudResistorCount)).BeginInit();
            this.SuspendLayout();
            // 
            // gbCounter
            // 
            this.gbCounter.Controls.Add(this.btnCount);
            this.gbCounter.Controls.Add(this.lblResult);
            this.gbCounter.Controls.Add(this.btnReset);
            this.gbCounter.Controls.Add(this.btnStop);
            this.gbCounter.Controls.Add(this.lblCount);
            this.gbCounter.Controls.Add(this.lblCounter);
            this.gbCounter.Location = new System.Drawing.Point(28, 182);
            this.gbCounter.Name = "gbCounter";
            this.gbCounter.Size = new System.Drawing.Size(337, 258);
            this.gbCounter.TabIndex = 34;
            this.gbCounter.TabStop = false;
            this.gbCounter.Text = "Счетчик изделий:";
            // 
            // btnCount
            // 
            this.btnCount.Location = new System.Drawing.Point(50, 204);
            this.btnCount.Name = "btnCount";
            this.btnCount.Size = new System.Drawing.Size(125, 29);
            this.btnCount.TabIndex = 5;
            this.btnCount.Text = "Запустить отсчет";
            this.btnCount.UseVisualStyleBackColor = true;
            this.btnCount.Click += new System.EventHandler(this.btnCount_Click);
            // 
            // lblResult
            // 
            this.lblResult.BackColor = System.Drawing.SystemColors.Window;
            this.lblResult.Location = new System.Drawing.Point(218, 56);
            this.lblResult.Name = "lblResult";
            this.lblResult.Size = new System.Drawing.Size(82, 17);
            this.lblResult.TabIndex = 4;
            this.lblResult.Text = "-";
            // 
            // btnReset
            // 
            this.btnReset.Enabled = false;
            this.btnReset.Location = new System.Drawing.Point(184, 125);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(125, 29);
            this.btnReset.TabIndex = 3;
            this.btnReset.Text = "Сбросить";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // btnStop
            // 
            this.btnStop.Enabled = false;
            this.btnStop.Location = new System.Drawing.Point(184, 204);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(125, 29);
            this.btnStop.TabIndex = 2;
            this.btnStop.Text = "Остановить";
            this.btnStop.UseVisualStyleBackColor = true;
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // lblCount
            // 
            this.lblCount.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblCount.Location = new System.Drawing.Point(50, 56);
            this.lblCount.Name = "lblCount";
            this.lblCount.Size = new System.Drawing.Size(163, 17);
            this.lblCount.TabIndex = 1;
            this.lblCount.Text = "Количество резисторов";
            // 
            // lblCounter
            // 
            this.lblCounter.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblCounter.Location = new System.Drawing.Point(50, 27);
            this.lblCounter.Name = "lblCounter";
            this.lblCounter.Size = new System.Drawing.Size(250, 29);
            this.lblCounter.TabIndex = 20;
            this.lblCounter.Text = "Нажмите \"Запустить отсчет\" и запустите процесс маркировки.";
            this.lblCounter.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // gbManualSettings
            // 
            this.gbManualSettings.Controls.Add(this.nudResistorCount);
            this.gbManualSettings.Controls.Add(this.chbTemperatureEnabled);
            this.gbManualSettings.Location = new System.Drawing.Point(28, 13);
            this.gbManualSettings.Name = "gbManualSettings";
            this.gbManualSettings.Size = new System.Drawing.Size(337, 163);
            this.gbManualSettings.TabIndex = 31;
            this.gbManualSettings.TabStop = false;
            this.gbManualSettings.Text = "Параметры отбраковки:";
            // 
            // nudResistorCount
            // 
            this.nudResistorCount.Location = new System.Drawing.Point(260, 21);
            this.nudResistorCount.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.nudResistorCount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudResistorCount.Name = "nudResistorCount";
            this.nudResistorCount.Size = new System.Drawing.Size(50, 20);
            this.nudResistorCount.TabIndex = 21;
            this.nudResistorCount.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.nudResistorCount.ValueChanged += new System.EventHandler(this.nudManualSettingsChanged);
            // 
            // chbTemperatureEnabled
            // 
            this.chbTemperatureEnabled.Checked = true;
            this.chbTemperatureEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbTemperatureEnabled.Location = new System.Drawing.Point(50, 129);
            this.chbTemperatureEnabled.Name = "chbTemperatureEnabled";
            this.chbTemperatureEnabled.Size = new System.Drawing.Size(258, 29);
            this.chbTemperatureEnabled.TabIndex = 30;
            this.chbTemperatureEnabled.Text = "температурное сопротивление \r\nв пределах ТКС";
            this.chbTemperatureEnabled.UseVisualStyleBackColor = true;
            this.chbTemperatureEnabled.CheckedChanged += new System.EventHandler(this.nudManualSettingsChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(240, 466);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(125, 29);
            this.btnCancel.TabIndex = 29;
            this.btnCancel.Text = "Выход";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // tmrTesting
            // 
            this.tmrTesting.Tick += new System.EventHandler(this.tmrTesting_Tick);
            // 
            // MeltelinGGKLPControl
            // 
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.Controls.Add(this.gbCounter);
            this.Controls.Add(this.gbManualSettings);
            this.Controls.Add(this.btnCancel);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "MeltelinGGKLPControl";
            this.Size = new System.Drawing.Size(400, 515);
            this.gbCounter.ResumeLayout(false);
            this.gbManualSettings.ResumeLayout(false);
            this.gbManualSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudResistorCount)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox gbCounter;
        private System.Windows.Forms.Button btnCount;
        private System.Windows.Forms.Label lblResult;
        private System.Windows.Forms.Button btnReset;
        private System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.Label lblCount;
        private System.Windows.Forms.Label lblCounter;
        private System.Windows.Forms.GroupBox gbManualSettings;
        private System.Windows.Forms.NumericUpDown nudResistorCount;
        private System.Windows.Forms.CheckBox chbTemperatureEnabled;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Timer tmrTesting;
    }
}
