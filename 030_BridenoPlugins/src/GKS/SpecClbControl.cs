/*
 * Runs a small calibration panel: the user picks a count (1–1000, default 5) and presses start,
 * which raises StartCalibration, disables the settings and shows a progress label. The host then
 * reports progress through SetStaus and calls CalibrationComplited to re-enable the panel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Plugins.GKS
{
	public class SpecClbControl : UserControl
	{
		private IContainer components;

		private Button startButton;

		private Label countLabel;

		private NumericUpDown countUpDown;

		private GroupBox calibrationGroupBox;

		private Label progressLabel;

		private Panel settingsPanel;

		private Label statusLabel;

		/// <summary>
		/// Read straight from the spinner, so it always lies within its 1–1000 range.
		/// </summary>
		public int ClbCount
		{
			get
			{
				return (int)countUpDown.Value;
			}
		}

		public event EventHandler<EventArgs> StartCalibration;

		/// <summary>
		/// The scale MarkaGSControl hands in from its box; this control draws no spectrum and has
		/// no scale request or clear button, so it keeps dy and raises neither event itself.
		/// </summary>
		public int dy { get; set; }

		public event EventHandler OnSetScale;

		public event EventHandler OnClearSpectrCount;

		public SpecClbControl()
		{
			InitializeComponent();
			// Clears the text set during layout, so no status shows until SetStaus runs.
			statusLabel.Text = "";
		}

		public void CalibrationComplited()
		{
			settingsPanel.Enabled = true;
			progressLabel.Visible = false;
			statusLabel.Text = "";
		}

		public void SetStaus(int count)
		{
			// For example, count 2 with ClbCount 5 gives "2", then the resource text, then "5".
			statusLabel.Text = count.ToString() + GetResourceString(11176) + ClbCount.ToString();
		}

		private void startButton_Click(object sender, EventArgs e)
		{
			EventHandler<EventArgs> handler = StartCalibration;
			// With no subscriber the click does nothing and the panel stays enabled.
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
				settingsPanel.Enabled = false;
				progressLabel.Visible = true;
				SetStaus(0);
			}
		}

		private static string GetResourceString(int id)
		{
			return (string)HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(id);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			startButton = new Button();
			countLabel = new Label();
			countUpDown = new NumericUpDown();
			calibrationGroupBox = new GroupBox();
			settingsPanel = new Panel();
			progressLabel = new Label();
			statusLabel = new Label();
			((ISupportInitialize)countUpDown).BeginInit();
			calibrationGroupBox.SuspendLayout();
			settingsPanel.SuspendLayout();
			SuspendLayout();
			startButton.Location = new Point(3, 33);
			startButton.Name = GetResourceString(36462);
			startButton.Size = new Size(85, 23);
			startButton.TabIndex = 0;
			startButton.Text = GetResourceString(163184);
			startButton.UseVisualStyleBackColor = true;
			startButton.Click += new EventHandler(startButton_Click);
			countLabel.AutoSize = true;
			countLabel.Location = new Point(3, 15);
			countLabel.Name = GetResourceString(1418);
			countLabel.Size = new Size(95, 26);
			countLabel.TabIndex = 1;
			countLabel.Text = GetResourceString(163210);
			countUpDown.Location = new Point(3, 3);
			countUpDown.Maximum = new decimal(1000);
			countUpDown.Minimum = new decimal(1);
			countUpDown.Name = GetResourceString(163262);
			countUpDown.Size = new Size(66, 20);
			countUpDown.TabIndex = 2;
			countUpDown.Value = new decimal(5);
			calibrationGroupBox.Controls.Add(statusLabel);
			calibrationGroupBox.Controls.Add(progressLabel);
			calibrationGroupBox.Controls.Add(settingsPanel);
			calibrationGroupBox.Controls.Add(countLabel);
			calibrationGroupBox.Location = new Point(3, 3);
			calibrationGroupBox.Name = GetResourceString(2046);
			calibrationGroupBox.Size = new Size(118, 139);
			calibrationGroupBox.TabIndex = 3;
			calibrationGroupBox.TabStop = false;
			calibrationGroupBox.Text = GetResourceString(117972);
			settingsPanel.Controls.Add(startButton);
			settingsPanel.Controls.Add(countUpDown);
			settingsPanel.Location = new Point(6, 44);
			settingsPanel.Name = GetResourceString(1104);
			settingsPanel.Size = new Size(94, 59);
			settingsPanel.TabIndex = 3;
			progressLabel.AutoSize = true;
			progressLabel.Font = new Font(GetResourceString(1678), 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)204);
			progressLabel.ForeColor = Color.Red;
			progressLabel.Location = new Point(6, 106);
			progressLabel.Name = GetResourceString(163314);
			progressLabel.Size = new Size(110, 13);
			progressLabel.TabIndex = 4;
			progressLabel.Text = GetResourceString(135942);
			progressLabel.Visible = false;
			statusLabel.AutoSize = true;
			statusLabel.Location = new Point(6, 119);
			statusLabel.Name = GetResourceString(163342);
			statusLabel.Size = new Size(35, 13);
			statusLabel.TabIndex = 5;
			statusLabel.Text = GetResourceString(2336);
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(calibrationGroupBox);
			Name = GetResourceString(163376);
			Size = new Size(125, 148);
			((ISupportInitialize)countUpDown).EndInit();
			calibrationGroupBox.ResumeLayout(false);
			calibrationGroupBox.PerformLayout();
			settingsPanel.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
