namespace DramenoM
{
	partial class DramenoSHMModeSelectorForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.Button OK_button;
		private System.Windows.Forms.GroupBox Noise_groupBox;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox NoisePoints_comboBox;
		private System.Windows.Forms.ComboBox NoiseFreq_comboBox;
		private System.Windows.Forms.GroupBox AC_groupBox;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox AcDelta_comboBox;
		private System.Windows.Forms.ComboBox AcTime_comboBox;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.RadioButton NoiseSpec_radioButton;
		private System.Windows.Forms.RadioButton NoiseWave_radioButton;
		private System.Windows.Forms.RadioButton AC_radioButton;
		public System.Windows.Forms.Button Cancel_button;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.ComboBox WinFunc_comboBox;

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DramenoSHMModeSelectorForm));
			this.OK_button = new System.Windows.Forms.Button();
			this.Noise_groupBox = new System.Windows.Forms.GroupBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.WinFunc_comboBox = new System.Windows.Forms.ComboBox();
			this.NoisePoints_comboBox = new System.Windows.Forms.ComboBox();
			this.NoiseFreq_comboBox = new System.Windows.Forms.ComboBox();
			this.AC_groupBox = new System.Windows.Forms.GroupBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.AcDelta_comboBox = new System.Windows.Forms.ComboBox();
			this.AcTime_comboBox = new System.Windows.Forms.ComboBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.NoiseSpec_radioButton = new System.Windows.Forms.RadioButton();
			this.NoiseWave_radioButton = new System.Windows.Forms.RadioButton();
			this.AC_radioButton = new System.Windows.Forms.RadioButton();
			this.Cancel_button = new System.Windows.Forms.Button();
			this.Noise_groupBox.SuspendLayout();
			this.AC_groupBox.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.SuspendLayout();
			// 
			// OK_button
			// 
			this.OK_button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.OK_button.Location = new System.Drawing.Point(41, 448);
			this.OK_button.Name = "OK_button";
			this.OK_button.Size = new System.Drawing.Size(75, 23);
			this.OK_button.TabIndex = 0;
			this.OK_button.Text = "ОК";
			this.OK_button.UseVisualStyleBackColor = true;
			this.OK_button.Click += new System.EventHandler(this.OK_button_Click);
			// 
			// Noise_groupBox
			// 
			this.Noise_groupBox.Controls.Add(this.label5);
			this.Noise_groupBox.Controls.Add(this.label2);
			this.Noise_groupBox.Controls.Add(this.label1);
			this.Noise_groupBox.Controls.Add(this.WinFunc_comboBox);
			this.Noise_groupBox.Controls.Add(this.NoisePoints_comboBox);
			this.Noise_groupBox.Controls.Add(this.NoiseFreq_comboBox);
			this.Noise_groupBox.Enabled = false;
			this.Noise_groupBox.Location = new System.Drawing.Point(18, 121);
			this.Noise_groupBox.Name = "Noise_groupBox";
			this.Noise_groupBox.Size = new System.Drawing.Size(179, 172);
			this.Noise_groupBox.TabIndex = 1;
			this.Noise_groupBox.TabStop = false;
			this.Noise_groupBox.Text = "Параметры шумомера";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(12, 120);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(97, 13);
			this.label5.TabIndex = 1;
			this.label5.Text = "Оконная функция";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(12, 74);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(97, 13);
			this.label2.TabIndex = 1;
			this.label2.Text = "Количество точек";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 27);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(126, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "Частота оцифровки, Гц";
			// 
			// WinFunc_comboBox
			// 
			this.WinFunc_comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.WinFunc_comboBox.FormattingEnabled = true;
			this.WinFunc_comboBox.Items.AddRange(new object[] {
            "Прямоугольная",
            "Треугольная",
            "Хэннинга",
            "Ханна",
            "Хэмминга",
            "Блэкмана",
            "Флэттоп"});
			this.WinFunc_comboBox.Location = new System.Drawing.Point(15, 136);
			this.WinFunc_comboBox.Name = "WinFunc_comboBox";
			this.WinFunc_comboBox.Size = new System.Drawing.Size(121, 21);
			this.WinFunc_comboBox.TabIndex = 0;
			// 
			// NoisePoints_comboBox
			// 
			this.NoisePoints_comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.NoisePoints_comboBox.FormattingEnabled = true;
			this.NoisePoints_comboBox.Items.AddRange(new object[] {
            "1024",
            "2048",
            "4096"});
			this.NoisePoints_comboBox.Location = new System.Drawing.Point(15, 90);
			this.NoisePoints_comboBox.Name = "NoisePoints_comboBox";
			this.NoisePoints_comboBox.Size = new System.Drawing.Size(121, 21);
			this.NoisePoints_comboBox.TabIndex = 0;
			// 
			// NoiseFreq_comboBox
			// 
			this.NoiseFreq_comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.NoiseFreq_comboBox.FormattingEnabled = true;
			this.NoiseFreq_comboBox.Items.AddRange(new object[] {
            "51200",
            "102400"});
			this.NoiseFreq_comboBox.Location = new System.Drawing.Point(15, 43);
			this.NoiseFreq_comboBox.Name = "NoiseFreq_comboBox";
			this.NoiseFreq_comboBox.Size = new System.Drawing.Size(121, 21);
			this.NoiseFreq_comboBox.TabIndex = 0;
			// 
			// AC_groupBox
			// 
			this.AC_groupBox.Controls.Add(this.label3);
			this.AC_groupBox.Controls.Add(this.label4);
			this.AC_groupBox.Controls.Add(this.AcDelta_comboBox);
			this.AC_groupBox.Controls.Add(this.AcTime_comboBox);
			this.AC_groupBox.Location = new System.Drawing.Point(18, 299);
			this.AC_groupBox.Name = "AC_groupBox";
			this.AC_groupBox.Size = new System.Drawing.Size(179, 129);
			this.AC_groupBox.TabIndex = 1;
			this.AC_groupBox.TabStop = false;
			this.AC_groupBox.Text = "Параметры акустики";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(12, 77);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(112, 13);
			this.label3.TabIndex = 1;
			this.label3.Text = "Шаг оцифровки, мкс";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(12, 27);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(159, 13);
			this.label4.TabIndex = 1;
			this.label4.Text = "Длительность оцифровки, мс";
			// 
			// AcDelta_comboBox
			// 
			this.AcDelta_comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.AcDelta_comboBox.FormattingEnabled = true;
			this.AcDelta_comboBox.Items.AddRange(new object[] {
            "2",
            "4",
            "8",
            "10"});
			this.AcDelta_comboBox.Location = new System.Drawing.Point(15, 93);
			this.AcDelta_comboBox.Name = "AcDelta_comboBox";
			this.AcDelta_comboBox.Size = new System.Drawing.Size(121, 21);
			this.AcDelta_comboBox.TabIndex = 0;
			// 
			// AcTime_comboBox
			// 
			this.AcTime_comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.AcTime_comboBox.FormattingEnabled = true;
			this.AcTime_comboBox.Items.AddRange(new object[] {
            "1",
            "2",
            "4"});
			this.AcTime_comboBox.Location = new System.Drawing.Point(15, 43);
			this.AcTime_comboBox.Name = "AcTime_comboBox";
			this.AcTime_comboBox.Size = new System.Drawing.Size(121, 21);
			this.AcTime_comboBox.TabIndex = 0;
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.NoiseSpec_radioButton);
			this.groupBox3.Controls.Add(this.NoiseWave_radioButton);
			this.groupBox3.Controls.Add(this.AC_radioButton);
			this.groupBox3.Location = new System.Drawing.Point(18, 23);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(179, 92);
			this.groupBox3.TabIndex = 2;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Режим";
			// 
			// NoiseSpec_radioButton
			// 
			this.NoiseSpec_radioButton.AutoSize = true;
			this.NoiseSpec_radioButton.Location = new System.Drawing.Point(15, 69);
			this.NoiseSpec_radioButton.Name = "NoiseSpec_radioButton";
			this.NoiseSpec_radioButton.Size = new System.Drawing.Size(117, 17);
			this.NoiseSpec_radioButton.TabIndex = 1;
			this.NoiseSpec_radioButton.Text = "Шумомер (спектр)";
			this.NoiseSpec_radioButton.UseVisualStyleBackColor = true;
			this.NoiseSpec_radioButton.CheckedChanged += new System.EventHandler(this.AC_radioButton_CheckedChanged);
			// 
			// NoiseWave_radioButton
			// 
			this.NoiseWave_radioButton.AutoSize = true;
			this.NoiseWave_radioButton.Location = new System.Drawing.Point(15, 46);
			this.NoiseWave_radioButton.Name = "NoiseWave_radioButton";
			this.NoiseWave_radioButton.Size = new System.Drawing.Size(112, 17);
			this.NoiseWave_radioButton.TabIndex = 1;
			this.NoiseWave_radioButton.Text = "Шумомер (волна)";
			this.NoiseWave_radioButton.UseVisualStyleBackColor = true;
			this.NoiseWave_radioButton.CheckedChanged += new System.EventHandler(this.AC_radioButton_CheckedChanged);
			// 
			// AC_radioButton
			// 
			this.AC_radioButton.AutoSize = true;
			this.AC_radioButton.Checked = true;
			this.AC_radioButton.Location = new System.Drawing.Point(15, 23);
			this.AC_radioButton.Name = "AC_radioButton";
			this.AC_radioButton.Size = new System.Drawing.Size(72, 17);
			this.AC_radioButton.TabIndex = 0;
			this.AC_radioButton.TabStop = true;
			this.AC_radioButton.Text = "Акустика";
			this.AC_radioButton.UseVisualStyleBackColor = true;
			this.AC_radioButton.CheckedChanged += new System.EventHandler(this.AC_radioButton_CheckedChanged);
			// 
			// Cancel_button
			// 
			this.Cancel_button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.Cancel_button.Location = new System.Drawing.Point(122, 448);
			this.Cancel_button.Name = "Cancel_button";
			this.Cancel_button.Size = new System.Drawing.Size(75, 23);
			this.Cancel_button.TabIndex = 3;
			this.Cancel_button.Text = "Отмена";
			this.Cancel_button.UseVisualStyleBackColor = true;
			this.Cancel_button.Click += new System.EventHandler(this.Cancel_button_Click);
			// 
			// DramenoSHMModeSelectorForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(208, 523);
			this.ControlBox = false;
			this.Controls.Add(this.Cancel_button);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.AC_groupBox);
			this.Controls.Add(this.Noise_groupBox);
			this.Controls.Add(this.OK_button);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DramenoSHMModeSelectorForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Режим работы";
			this.Noise_groupBox.ResumeLayout(false);
			this.Noise_groupBox.PerformLayout();
			this.AC_groupBox.ResumeLayout(false);
			this.AC_groupBox.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion
	}
}
