/*
 * A modal dialog for editing a DramenoShModeDesc. The constructor loads the given descriptor into
 * the radio buttons and drop-down lists. OK or Cancel sets DialogResult and closes the form, and
 * the caller then reads SelectedMode, which builds a descriptor from the controls' current state.
 * All numeric values are parsed back from the combo box text, so each list holds only integer
 * strings.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace DramenoM
{
	/// <summary>
	/// Summary description for DramenoSHMModeSelectorForm.
	/// </summary>
	public class DramenoSHMModeSelectorForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button OK_button;
		private System.Windows.Forms.GroupBox NoiseModeGroup;
		private System.Windows.Forms.Label NoisePointsLabel;
		private System.Windows.Forms.Label NoiseFreqLabel;
		private System.Windows.Forms.ComboBox NoisePointsCb;
		private System.Windows.Forms.ComboBox NoiseFreqCb;
		private System.Windows.Forms.GroupBox AcModeGroupBox;
		private System.Windows.Forms.Label AcMinuteLabel;
		private System.Windows.Forms.Label SecondsLabel;
		private System.Windows.Forms.ComboBox AcDeltaCb;
		private System.Windows.Forms.ComboBox AcMinuteCb;
		private System.Windows.Forms.GroupBox ModeOptionsGroup;
		private System.Windows.Forms.RadioButton NoiseRadioButton;
		private System.Windows.Forms.RadioButton NoiseWaveRadioButton;
		private System.Windows.Forms.RadioButton AcRadioButton;
		public System.Windows.Forms.Button Cancel_button;
		private System.Windows.Forms.Label WinFuncLabel;
		private System.Windows.Forms.ComboBox WinFuncCb;

		public DramenoSHMModeSelectorForm(DramenoShModeDesc mode)
		{
			InitializeComponent();
			// Every button is cleared first. Clearing NoiseWaveRadioButton, which the designer
			// checks, raises RadioCheckedChanged and enables NoiseModeGroup. A mode not handled by
			// the switch, such as Ac, leaves all three unchecked.
			RadioButton[] km = { NoiseRadioButton, NoiseWaveRadioButton, AcRadioButton };
			foreach ( RadioButton b in km ) b.Checked = false;
			switch ( mode.Mode )
                {
                    case DramenoShMode.NoiseSpec:
                        NoiseRadioButton.Checked = true;
                        break;
                    case DramenoShMode.NoiseWave:
                        NoiseWaveRadioButton.Checked = true;
                        break;
                }
			// FillCb falls back to the first item for an unlisted value, so a NoiseFreq of 4000
			// selects "16392".
			FillCb( NoiseFreqCb, mode.NoiseFreq );
			FillCb( NoisePointsCb, mode.NoisePoints );
			FillCb( AcMinuteCb, mode.AcTime );
			FillCb( AcDeltaCb, mode.AcDelta );
			// WinFunc is used directly as an index, so it must be -1 or an index into the seven
			// entries. Unlike FillCb, there is no fallback.
			WinFuncCb.SelectedIndex = mode.WinFunc;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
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
            this.AcModeGroupBox = new System.Windows.Forms.GroupBox();
            this.SecondsLabel = new System.Windows.Forms.Label();
            this.AcMinuteLabel = new System.Windows.Forms.Label();
            this.AcMinuteCb = new System.Windows.Forms.ComboBox();
            this.AcDeltaCb = new System.Windows.Forms.ComboBox();
            this.NoisePointsCb = new System.Windows.Forms.ComboBox();
            this.Cancel_button = new System.Windows.Forms.Button();
            this.WinFuncCb = new System.Windows.Forms.ComboBox();
            this.NoiseModeGroup = new System.Windows.Forms.GroupBox();
            this.WinFuncLabel = new System.Windows.Forms.Label();
            this.NoiseFreqLabel = new System.Windows.Forms.Label();
            this.NoiseFreqCb = new System.Windows.Forms.ComboBox();
            this.NoisePointsLabel = new System.Windows.Forms.Label();
            this.ModeOptionsGroup = new System.Windows.Forms.GroupBox();
            this.NoiseRadioButton = new System.Windows.Forms.RadioButton();
            this.AcRadioButton = new System.Windows.Forms.RadioButton();
            this.NoiseWaveRadioButton = new System.Windows.Forms.RadioButton();
            this.NoiseModeGroup.SuspendLayout();
            this.AcModeGroupBox.SuspendLayout();
            this.ModeOptionsGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // OK_button
            // 
            this.OK_button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.OK_button.Location = new System.Drawing.Point(41, 448);
            this.OK_button.Name = "OK_button";
            this.OK_button.Size = new System.Drawing.Size(75, 23);
            this.OK_button.TabIndex = 0;
            this.OK_button.Text = "OK";
            this.OK_button.UseVisualStyleBackColor = true;
            this.OK_button.Click += new System.EventHandler(this.OK_button_Click);
            // 
            // AcModeGroupBox
            // 
            this.AcModeGroupBox.Controls.Add(this.AcMinuteLabel);
            this.AcModeGroupBox.Controls.Add(this.SecondsLabel);
            this.AcModeGroupBox.Controls.Add(this.AcDeltaCb);
            this.AcModeGroupBox.Controls.Add(this.AcMinuteCb);
            this.AcModeGroupBox.Location = new System.Drawing.Point(18, 299);
            this.AcModeGroupBox.Name = "AcModeGroupBox";
            this.AcModeGroupBox.Size = new System.Drawing.Size(179, 129);
            this.AcModeGroupBox.TabIndex = 1;
            this.AcModeGroupBox.TabStop = false;
            this.AcModeGroupBox.Text = "Параметры режима AС (10-АК):";
            this.AcModeGroupBox.Visible = false;
            // 
            // SecondsLabel
            // 
            this.SecondsLabel.AutoSize = true;
            this.SecondsLabel.Location = new System.Drawing.Point(12, 27);
            this.SecondsLabel.Name = "SecondsLabel";
            this.SecondsLabel.Size = new System.Drawing.Size(159, 13);
            this.SecondsLabel.TabIndex = 1;
            this.SecondsLabel.Text = "Продолжительность, секунд:";
            // 
            // AcMinuteLabel
            // 
            this.AcMinuteLabel.AutoSize = true;
            this.AcMinuteLabel.Location = new System.Drawing.Point(12, 77);
            this.AcMinuteLabel.Name = "AcMinuteLabel";
            this.AcMinuteLabel.Size = new System.Drawing.Size(112, 13);
            this.AcMinuteLabel.TabIndex = 1;
            this.AcMinuteLabel.Text = "1-ин апертуру (кТл):";
            // 
            // AcMinuteCb
            // 
            this.AcMinuteCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.AcMinuteCb.FormattingEnabled = true;
            this.AcMinuteCb.Items.AddRange(new object[] {
            "2",
            "4",
            "8"});
            this.AcMinuteCb.Location = new System.Drawing.Point(15, 43);
            this.AcMinuteCb.Name = "AcMinuteCb";
            this.AcMinuteCb.Size = new System.Drawing.Size(121, 21);
            this.AcMinuteCb.TabIndex = 0;
            // 
            // AcDeltaCb
            // 
            this.AcDeltaCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.AcDeltaCb.FormattingEnabled = true;
            this.AcDeltaCb.Items.AddRange(new object[] {
            "4",
            "8",
            "16",
            "32"});
            this.AcDeltaCb.Location = new System.Drawing.Point(15, 93);
            this.AcDeltaCb.Name = "AcDeltaCb";
            this.AcDeltaCb.Size = new System.Drawing.Size(121, 21);
            this.AcDeltaCb.TabIndex = 0;
            // 
            // NoisePointsCb
            // 
            this.NoisePointsCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.NoisePointsCb.FormattingEnabled = true;
            this.NoisePointsCb.Items.AddRange(new object[] {
            "8196",
            "16392",
            "32784"});
            this.NoisePointsCb.Location = new System.Drawing.Point(15, 90);
            this.NoisePointsCb.Name = "NoisePointsCb";
            this.NoisePointsCb.Size = new System.Drawing.Size(121, 21);
            this.NoisePointsCb.TabIndex = 0;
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
            // WinFuncCb
            // 
            this.WinFuncCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.WinFuncCb.FormattingEnabled = true;
            this.WinFuncCb.Items.AddRange(new object[] {
            "Прямоугольная",
            "Кайзер-Бесселя",
            "Хемминга",
            "Хана",
            "Телефон",
            "Штраус",
            "Frequency domain water level"});
            this.WinFuncCb.Location = new System.Drawing.Point(15, 136);
            this.WinFuncCb.Name = "WinFuncCb";
            this.WinFuncCb.Size = new System.Drawing.Size(121, 21);
            this.WinFuncCb.TabIndex = 0;
            this.WinFuncCb.Visible = false;
            // 
            // NoiseModeGroup
            // 
            this.NoiseModeGroup.Controls.Add(this.WinFuncLabel);
            this.NoiseModeGroup.Controls.Add(this.NoisePointsLabel);
            this.NoiseModeGroup.Controls.Add(this.NoiseFreqLabel);
            this.NoiseModeGroup.Controls.Add(this.WinFuncCb);
            this.NoiseModeGroup.Controls.Add(this.NoisePointsCb);
            this.NoiseModeGroup.Controls.Add(this.NoiseFreqCb);
            this.NoiseModeGroup.Enabled = false;
            this.NoiseModeGroup.Location = new System.Drawing.Point(18, 121);
            this.NoiseModeGroup.Name = "NoiseModeGroup";
            this.NoiseModeGroup.Size = new System.Drawing.Size(179, 172);
            this.NoiseModeGroup.TabIndex = 1;
            this.NoiseModeGroup.TabStop = false;
            this.NoiseModeGroup.Text = "Шумсигнальный режим:";
            // 
            // WinFuncLabel
            // 
            this.WinFuncLabel.AutoSize = true;
            this.WinFuncLabel.Location = new System.Drawing.Point(12, 120);
            this.WinFuncLabel.Name = "WinFuncLabel";
            this.WinFuncLabel.Size = new System.Drawing.Size(97, 13);
            this.WinFuncLabel.TabIndex = 1;
            this.WinFuncLabel.Text = "Весовая функция:";
            this.WinFuncLabel.Visible = false;
            // 
            // NoiseFreqLabel
            // 
            this.NoiseFreqLabel.AutoSize = true;
            this.NoiseFreqLabel.Location = new System.Drawing.Point(12, 27);
            this.NoiseFreqLabel.Name = "NoiseFreqLabel";
            this.NoiseFreqLabel.Size = new System.Drawing.Size(112, 13);
            this.NoiseFreqLabel.TabIndex = 1;
            this.NoiseFreqLabel.Text = "Максимальная частота, Гц:";
            // 
            // NoiseFreqCb
            // 
            this.NoiseFreqCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.NoiseFreqCb.FormattingEnabled = true;
            this.NoiseFreqCb.Items.AddRange(new object[] {
            "16392",
            "8196"});
            this.NoiseFreqCb.Location = new System.Drawing.Point(15, 43);
            this.NoiseFreqCb.Name = "NoiseFreqCb";
            this.NoiseFreqCb.Size = new System.Drawing.Size(121, 21);
            this.NoiseFreqCb.TabIndex = 0;
            this.NoiseFreqCb.SelectedIndexChanged += new System.EventHandler(this.NoiseParam_OnCheckChanged);
            // 
            // NoisePointsLabel
            // 
            this.NoisePointsLabel.AutoSize = true;
            this.NoisePointsLabel.Location = new System.Drawing.Point(12, 74);
            this.NoisePointsLabel.Name = "NoisePointsLabel";
            this.NoisePointsLabel.Size = new System.Drawing.Size(97, 13);
            this.NoisePointsLabel.TabIndex = 1;
            this.NoisePointsLabel.Text = "Число отсчетов:";
            // 
            // ModeOptionsGroup
            // 
            this.ModeOptionsGroup.Controls.Add(this.NoiseRadioButton);
            this.ModeOptionsGroup.Controls.Add(this.NoiseWaveRadioButton);
            this.ModeOptionsGroup.Controls.Add(this.AcRadioButton);
            this.ModeOptionsGroup.Location = new System.Drawing.Point(18, 23);
            this.ModeOptionsGroup.Name = "ModeOptionsGroup";
            this.ModeOptionsGroup.Size = new System.Drawing.Size(179, 92);
            this.ModeOptionsGroup.TabIndex = 2;
            this.ModeOptionsGroup.TabStop = false;
            this.ModeOptionsGroup.Text = "Метод получения сигнала АЧХ:";
            // 
            // NoiseRadioButton
            // 
            this.NoiseRadioButton.AutoSize = true;
            this.NoiseRadioButton.Location = new System.Drawing.Point(15, 69);
            this.NoiseRadioButton.Name = "NoiseRadioButton";
            this.NoiseRadioButton.Size = new System.Drawing.Size(117, 17);
            this.NoiseRadioButton.TabIndex = 1;
            this.NoiseRadioButton.Text = "Шумсигнальный";
            this.NoiseRadioButton.UseVisualStyleBackColor = true;
            this.NoiseRadioButton.CheckedChanged += new System.EventHandler(this.RadioCheckedChanged);
            // 
            // AcRadioButton
            // 
            this.AcRadioButton.AutoSize = true;
            this.AcRadioButton.Location = new System.Drawing.Point(15, 23);
            this.AcRadioButton.Name = "AcRadioButton";
            this.AcRadioButton.Size = new System.Drawing.Size(72, 17);
            this.AcRadioButton.TabIndex = 0;
            this.AcRadioButton.Text = "Метод AС";
            this.AcRadioButton.UseVisualStyleBackColor = true;
            this.AcRadioButton.Visible = false;
            this.AcRadioButton.CheckedChanged += new System.EventHandler(this.RadioCheckedChanged);
            // 
            // NoiseWaveRadioButton
            // 
            this.NoiseWaveRadioButton.AutoSize = true;
            this.NoiseWaveRadioButton.Checked = true;
            this.NoiseWaveRadioButton.Location = new System.Drawing.Point(15, 46);
            this.NoiseWaveRadioButton.Name = "NoiseWaveRadioButton";
            this.NoiseWaveRadioButton.Size = new System.Drawing.Size(112, 17);
            this.NoiseWaveRadioButton.TabIndex = 1;
            this.NoiseWaveRadioButton.TabStop = true;
            this.NoiseWaveRadioButton.Text = "Метод NoiseWave";
            this.NoiseWaveRadioButton.UseVisualStyleBackColor = true;
            this.NoiseWaveRadioButton.CheckedChanged += new System.EventHandler(this.RadioCheckedChanged);
            // 
            // DramenoSHMModeSelectorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(208, 523);
            this.ControlBox = false;
            this.Controls.Add(this.Cancel_button);
            this.Controls.Add(this.ModeOptionsGroup);
            this.Controls.Add(this.AcModeGroupBox);
            this.Controls.Add(this.NoiseModeGroup);
            this.Controls.Add(this.OK_button);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DramenoSHMModeSelectorForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Выбор метода измерения и параметров";
            this.NoiseModeGroup.ResumeLayout(false);
            this.NoiseModeGroup.PerformLayout();
            this.AcModeGroupBox.ResumeLayout(false);
            this.AcModeGroupBox.PerformLayout();
            this.ModeOptionsGroup.ResumeLayout(false);
            this.ModeOptionsGroup.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

		private void OK_button_Click(object sender, System.EventArgs e)
		{
			// ControlBox is false, so these two buttons are the dialog's way out.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void Cancel_button_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		/// <summary>
		/// All three radio buttons share this handler. It looks only at AcRadioButton, so the AC
		/// group is enabled exactly when AC is chosen and the noise group is enabled otherwise.
		/// </summary>
		private void RadioCheckedChanged( object sender, EventArgs e)
		{
			if ( AcRadioButton.Checked )
				AcModeGroupBox.Enabled = true;
			else
				AcModeGroupBox.Enabled = false;
			if ( AcRadioButton.Checked )
				NoiseModeGroup.Enabled = false;
			else
				NoiseModeGroup.Enabled = true;
		}

		private void NoiseParam_OnCheckChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Each read builds a new descriptor from the controls, so changing the returned object
		/// does not affect the form.
		/// </summary>
		public DramenoShModeDesc SelectedMode
		{
			get {
				DramenoShModeDesc desc = new DramenoShModeDesc();
				desc.Mode = Mode;
				desc.AcDelta = AcDelta;
				desc.AcTime = AcTime;
				desc.NoiseFreq = NoiseFreq;
				desc.NoisePoints = NoisePoints;
				desc.WinFunc = WinFuncCb.SelectedIndex;
				return desc;
			}
		}

		/// <summary>
		/// NoiseWave takes precedence over NoiseSpec. Ac is returned whenever neither noise button
		/// is checked, including the all-cleared state the constructor leaves.
		/// </summary>
		public DramenoShMode Mode
		{
			get {
                if (NoiseWaveRadioButton.Checked) return DramenoShMode.NoiseWave;
                if (NoiseRadioButton.Checked) return DramenoShMode.NoiseSpec;
                return DramenoShMode.Ac;
			}
		}

		public int NoiseFreq
		{ 
			get {
				// FillCb always selects an item, so the text is one of the listed integers.
				return int.Parse( NoiseFreqCb.Text );
			}
		}

		public int NoisePoints
		{
			get {
				return int.Parse( NoisePointsCb.Text );
			}
		}

		public int AcTime
		{
			get {
				return int.Parse( AcMinuteCb.Text );
			}
		}

		public int AcDelta
		{
			get {
				return int.Parse( AcDeltaCb.Text );
			}
		}

		/// <summary>
		/// This is a linear search on string forms, and sel must not be null. For example, 8 in
		/// AcDeltaCb matches "8" at index 1.
		/// </summary>
		private void FillCb( ComboBox cb, object sel )
		{
			int i = 0;
			while ( i < cb.Items.Count && 
				cb.Items[i].ToString() != sel.ToString() ) i++;
			if ( i >= cb.Items.Count )
				cb.SelectedIndex = 0;
			else
				cb.SelectedIndex = i;
		}
	}
}
