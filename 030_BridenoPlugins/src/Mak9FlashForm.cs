/*
 * Reads and writes a connected VulcanRegistrator's settings through a small form. ReadButton_Click
 * sends a command, waits, and relies on DataReceived having filled lastData and the read fields in
 * the meantime. A valid read sets dataRead, which WriteButton_Click requires before it builds a
 * write command from the address, voltage, parameter and today's date. Voltage travels as a byte
 * scaled by VoltageFactor, and the date as a packed 16-bit code that DateCode encodes and
 * FormatDate decodes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Brideno;

namespace Brideno.Plugins
{
    public class Mak9FlashForm : Form
	{
		/// <summary>
		/// Scale between volts and the byte sent to the device, so 3.75 V becomes 75 and 75 reads
		/// back as 3.75.
		/// </summary>
		private const decimal VoltageFactor = 20m;

		private int readAddress;

		private decimal readVoltage;

		private decimal readParameter;

		private bool dataRead;

		private RegData lastData;

		private IContainer components;

		private GroupBox addressGroupBox;

		private NumericUpDown addressNumeric;

		private Button writeButton;

		private GroupBox parametersGroupBox;

		private NumericUpDown voltageNumeric;

		private NumericUpDown parameterNumeric;

		private Label parameterLabel;

		private Label voltageLabel;

		private Button readButton;

		private GroupBox infoGroupBox;

		private Label infoLabel;

		static Mak9FlashForm()
		{
			jqf9C4uwty1npQ2wttN.rLb46Nu87TrXedVwKyt.aCjOhQvz3achN();
		}

		public Mak9FlashForm()
		{
			InitializeComponent();
			infoLabel.Text = GetString(13080);
		}

		private static string GetString(int id)
		{
			return HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(id);
		}

		private void ParametersGroupBox_Enter(object sender, EventArgs e)
		{
		}

		private int ParameterCode
		{
			get { return (int)parameterNumeric.Value; }
		}

		private int VoltageCode
		{
			// The cast truncates toward zero, so 3.77 V gives 75.4 and sends 75. The 0 to 12 V
			// range keeps the code between 0 and 240.
			get { return (int)(voltageNumeric.Value * VoltageFactor); }
		}

		private int DateCode
		{
			get
			{
				// Packs the day into bits 0-4, the month into bits 5-8 and the years since 2000
				// from bit 9 up; 15 March 2024 gives 15 | 96 | 12288 = 12399.
				int year = DateTime.Now.Year - 2000;
				int month = DateTime.Now.Month;
				return DateTime.Now.Day | (month << 5) | (year << 9);
			}
		}

		private string FormatDate(ushort code)
		{
			// Reverses DateCode's layout, masking the month to 4 bits and the day to 5 bits.
			int year = code >> 9;
			int month = (code >> 5) & 0xF;
			int day = code & 0x1F;
			return string.Concat(new string[5]
			{
				day.ToString(GetString(402)),
				GetString(12806),
				month.ToString(GetString(402)),
				GetString(12806),
				year.ToString(GetString(402))
			});
		}

		private void WriteButton_Click(object sender, EventArgs e)
		{
			// Writing is refused until a read in this form has passed validation.
			if (!dataRead)
			{
				MessageBox.Show(GetString(112556), Text);
				return;
			}
			if (MessageBox.Show(GetString(112622), Text, MessageBoxButtons.YesNo) != DialogResult.Yes)
			{
				return;
			}
			try
			{
				Enabled = false;
				string text = GetString(112712);
				text = text + GetString(112774) + addressNumeric.Value.ToString();
				text = text + GetString(67220) + VoltageCode.ToString();
				text = text + GetString(112784) + ParameterCode.ToString();
				// Sends the date code as two bytes, low byte first, so 12399 goes out as 111 and
				// then 48.
				text = text + GetString(112794) + (DateCode & 0xFF).ToString();
				text = text + GetString(112804) + (DateCode >> 8).ToString();
				if (Registrator.CurrentConnected && Registrator.Current is VulcanRegistrator)
				{
					Registrator.Current.PerformComand(new RegCommand(text), null);
					// Waits before sending the same command ReadButton_Click uses.
					Thread.Sleep(2000);
					Registrator.Current.PerformComand(new RegCommand(GetString(112814)), null);
					MessageBox.Show(GetString(112876), Text);
				}
				else
				{
					MessageBox.Show(GetString(112916), Text);
				}
			}
			finally
			{
				Enabled = true;
			}
		}

		public void DataReceived(object sender, RawDataReceivedEventArgs e)
		{
			if (IsDisposed)
			{
				return;
			}
			// DataB is taken as a ushort array with at least seven entries. In word 4 the low byte
			// is the address. In word 5 the low byte is the scaled voltage and the high byte is
			// the parameter. Word 6 holds the packed date.
			lastData = (RegData)e.RegData;
			ushort[] data = (ushort[])lastData.DataB;
			string text = "";
			readAddress = data[4] & 0xFF;
			text = text + GetString(112970) + readAddress.ToString() + GetString(1020);
			readVoltage = (data[5] & 0xFF) / VoltageFactor;
			text = text + GetString(112988) + readVoltage.ToString(GetString(8262)) + GetString(1020);
			readParameter = data[5] >> 8;
			text = text + GetString(113002) + readParameter.ToString(GetString(8262)) + GetString(113014);
			text = text + GetString(113026) + FormatDate(data[6]);
			infoLabel.Text = text;
		}

		private bool IsDataValid(RegData data)
		{
			// A read counts as valid only when element 7 of the raw data is zero.
			return ((char[])(object)data.DataB)[7] == '\0';
		}

		private void ReadButton_Click(object sender, EventArgs e)
		{
			string command = GetString(112814);
			if (!Registrator.CurrentConnected || !(Registrator.Current is VulcanRegistrator))
			{
				MessageBox.Show(GetString(112916), Text);
				return;
			}
			try
			{
				Enabled = false;
				Registrator.Current.PerformComand(new RegCommand(command), null);
				// The waits and the message pump between them give DataReceived a chance to set
				// lastData before it is checked.
				Thread.Sleep(1000);
				Application.DoEvents();
				Thread.Sleep(500);
				dataRead = lastData != null && IsDataValid(lastData);
				if (!dataRead)
				{
					MessageBox.Show(GetString(113042), Text);
					return;
				}
				infoGroupBox.Visible = true;
				// Copies the read address into the editor only when its range accepts it, because
				// assigning an out-of-range Value throws.
				if (readAddress <= addressNumeric.Maximum && readAddress >= addressNumeric.Minimum)
				{
					addressNumeric.Value = readAddress;
				}
			}
			finally
			{
				Enabled = true;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The info box starts hidden, and only a successful read shows it.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(Mak9FlashForm));
			addressGroupBox = new GroupBox();
			addressNumeric = new NumericUpDown();
			writeButton = new Button();
			parametersGroupBox = new GroupBox();
			parameterLabel = new Label();
			voltageLabel = new Label();
			parameterNumeric = new NumericUpDown();
			voltageNumeric = new NumericUpDown();
			readButton = new Button();
			infoGroupBox = new GroupBox();
			infoLabel = new Label();
			addressGroupBox.SuspendLayout();
			((ISupportInitialize)addressNumeric).BeginInit();
			parametersGroupBox.SuspendLayout();
			((ISupportInitialize)parameterNumeric).BeginInit();
			((ISupportInitialize)voltageNumeric).BeginInit();
			infoGroupBox.SuspendLayout();
			SuspendLayout();
			addressGroupBox.Controls.Add(addressNumeric);
			addressGroupBox.Location = new Point(12, 12);
			addressGroupBox.Name = GetString(2046);
			addressGroupBox.Size = new Size(110, 51);
			addressGroupBox.TabIndex = 0;
			addressGroupBox.TabStop = false;
			addressGroupBox.Text = GetString(30942);
			addressNumeric.Location = new Point(18, 19);
			addressNumeric.Maximum = new decimal(new int[4]
			{
				255,
				0,
				0,
				0
			});
			addressNumeric.Name = GetString(113102);
			addressNumeric.Size = new Size(69, 20);
			addressNumeric.TabIndex = 0;
			writeButton.Location = new Point(12, 191);
			writeButton.Name = GetString(112328);
			writeButton.Size = new Size(75, 23);
			writeButton.TabIndex = 1;
			writeButton.Text = GetString(112354);
			writeButton.UseVisualStyleBackColor = true;
			writeButton.Click += WriteButton_Click;
			parametersGroupBox.Controls.Add(parameterLabel);
			parametersGroupBox.Controls.Add(voltageLabel);
			parametersGroupBox.Controls.Add(parameterNumeric);
			parametersGroupBox.Controls.Add(voltageNumeric);
			parametersGroupBox.Location = new Point(12, 87);
			parametersGroupBox.Name = GetString(14114);
			parametersGroupBox.Size = new Size(171, 82);
			parametersGroupBox.TabIndex = 0;
			parametersGroupBox.TabStop = false;
			parametersGroupBox.Text = GetString(113140);
			parametersGroupBox.Enter += ParametersGroupBox_Enter;
			parameterLabel.AutoSize = true;
			parameterLabel.Location = new Point(93, 26);
			parameterLabel.Name = GetString(2336);
			parameterLabel.Size = new Size(20, 13);
			parameterLabel.TabIndex = 2;
			parameterLabel.Text = GetString(44284);
			voltageLabel.AutoSize = true;
			voltageLabel.Location = new Point(6, 26);
			voltageLabel.Name = GetString(1418);
			voltageLabel.Size = new Size(14, 13);
			voltageLabel.TabIndex = 1;
			voltageLabel.Text = GetString(69056);
			parameterNumeric.Location = new Point(96, 42);
			parameterNumeric.Maximum = new decimal(new int[4]
			{
				255,
				0,
				0,
				0
			});
			parameterNumeric.Name = GetString(113164);
			parameterNumeric.Size = new Size(69, 20);
			parameterNumeric.TabIndex = 0;
			voltageNumeric.DecimalPlaces = 2;
			voltageNumeric.Location = new Point(6, 42);
			voltageNumeric.Maximum = new decimal(new int[4]
			{
				12,
				0,
				0,
				0
			});
			voltageNumeric.Name = GetString(113200);
			voltageNumeric.Size = new Size(69, 20);
			voltageNumeric.TabIndex = 0;
			readButton.Location = new Point(108, 191);
			readButton.Name = GetString(113236);
			readButton.Size = new Size(75, 23);
			readButton.TabIndex = 2;
			readButton.Text = GetString(113262);
			readButton.UseVisualStyleBackColor = true;
			readButton.Click += ReadButton_Click;
			infoGroupBox.Controls.Add(infoLabel);
			infoGroupBox.Location = new Point(189, 12);
			infoGroupBox.Name = GetString(113280);
			infoGroupBox.Size = new Size(184, 157);
			infoGroupBox.TabIndex = 3;
			infoGroupBox.TabStop = false;
			infoGroupBox.Text = GetString(113314);
			infoGroupBox.Visible = false;
			infoLabel.AutoSize = true;
			infoLabel.Font = new Font(GetString(1678), 8.25f, FontStyle.Bold, GraphicsUnit.Point, 204);
			infoLabel.Location = new Point(6, 26);
			infoLabel.Name = GetString(113350);
			infoLabel.Size = new Size(51, 13);
			infoLabel.TabIndex = 0;
			infoLabel.Text = GetString(113378);
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(380, 235);
			Controls.Add(infoGroupBox);
			Controls.Add(readButton);
			Controls.Add(writeButton);
			Controls.Add(parametersGroupBox);
			Controls.Add(addressGroupBox);
			FormBorderStyle = FormBorderStyle.Fixed3D;
			Icon = (Icon)resources.GetObject(GetString(3352));
			MaximizeBox = false;
			MinimizeBox = false;
			Name = GetString(113394);
			Text = GetString(113424);
			addressGroupBox.ResumeLayout(false);
			((ISupportInitialize)addressNumeric).EndInit();
			parametersGroupBox.ResumeLayout(false);
			parametersGroupBox.PerformLayout();
			((ISupportInitialize)parameterNumeric).EndInit();
			((ISupportInitialize)voltageNumeric).EndInit();
			infoGroupBox.ResumeLayout(false);
			infoGroupBox.PerformLayout();
			ResumeLayout(false);
		}
	}
}
