/*
 * Dialog that reads a temperature and a signal from a device reply and sends user edits back to a
 * static PFT_90_CLB backend. RequestMeasurement sends a command with OnData as its callback, and
 * OnData recognizes the reply, fills the two calculated fields and enables OK. Editing either
 * calculated field resends both as calibration, the signal field writes register 0x85, and the
 * ambient field sends its value less 50.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Plugins
{
	public class PFT_90_60_CLB_Form : Form
	{
		/// <summary>
		/// Static, so every instance of this form shares one backend, which is a different object
		/// from the static backend in PFT_90_60_Calc.
		/// </summary>
		static PFT_90_CLB backend = new PFT_90_CLB();

		private bool isChecked;

		public PFT_90_60_CLB_Form() {
			InitializeComponent();
			// Closing the dialog any way but OK reports Cancel, and OK is enabled only after a
			// recognized reading.
			DialogResult = System.Windows.Forms.DialogResult.Cancel;
		}

		public void OnData(object sender, RawDataReceivedEventArgs e)
		{
			var frame = new PFT_CLB_Frame(e.Response, backend.T);
			double CurR, CurT;
			// On failure the warning is shown and nothing is written; OK stays as it was.
			if (!backend.Recognize(frame,  out CurT, out CurR))
			{
				MessageBox.Show(@"Нет результатов распознавания", @"Температурный модуль ПФТ 90/60",
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			if (InvokeRequired)
			{
				Invoke((MethodInvoker)delegate
				{
					// Setting Value throws outside the control's Minimum and Maximum, so the signal
					// is held to its -70 to 100; the temperature's range is -500 to 500.
					numUpDown_CurT.Value = (decimal)CurT;
					// A ValueChanged event fires on each assignment that changes a value. Writing
					// T first calls SetCalibration with the new T and the old signal, and writing
					// the signal then calls it again with the new pair.
					numUpDown_CurR.Value = Math.Max(numUpDown_CurR.Minimum, Math.Min(numUpDown_CurR.Maximum, (decimal)CurR));
					button_Ok.Enabled = true;
				});
			}
			else
			{
				numUpDown_CurT.Value = (decimal)CurT;
				numUpDown_CurR.Value = Math.Max(numUpDown_CurR.Minimum, Math.Min(numUpDown_CurR.Maximum, (decimal)CurR));
				button_Ok.Enabled = true;
			}
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		private System.Windows.Forms.Button button_Ok;
		private System.Windows.Forms.Button btnCancelDevice;
		private System.Windows.Forms.Button btnSelectDevice;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.GroupBox groupBox_Send;
		private System.Windows.Forms.NumericUpDown numUpDown_Text;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.NumericUpDown numUpDown_Signal;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.NumericUpDown numUpDown_CurR;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.NumericUpDown numUpDown_CurT;
		private System.Windows.Forms.Label label1;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.button_Ok = new System.Windows.Forms.Button();
            this.btnCancelDevice = new System.Windows.Forms.Button();
            this.btnSelectDevice = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBox_Send = new System.Windows.Forms.GroupBox();
            this.numUpDown_Text = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.numUpDown_Signal = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.numUpDown_CurR = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.numUpDown_CurT = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.flowLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox_Send.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_Text)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_Signal)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_CurR)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_CurT)).BeginInit();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.button_Ok);
            this.flowLayoutPanel1.Controls.Add(this.btnCancelDevice);
            this.flowLayoutPanel1.Controls.Add(this.btnSelectDevice);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 234);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(4);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(471, 46);
            this.flowLayoutPanel1.TabIndex = 1;
            // 
            // button_Ok
            // 
            this.button_Ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_Ok.Enabled = false;
            this.button_Ok.Location = new System.Drawing.Point(394, 4);
            this.button_Ok.Margin = new System.Windows.Forms.Padding(4);
            this.button_Ok.Name = "button_Ok";
            this.button_Ok.Size = new System.Drawing.Size(73, 33);
            this.button_Ok.TabIndex = 2;
            this.button_Ok.Text = "ОК";
            this.button_Ok.UseVisualStyleBackColor = true;
            // 
            // btnCancelDevice
            // 
            this.btnCancelDevice.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancelDevice.Location = new System.Drawing.Point(313, 4);
            this.btnCancelDevice.Margin = new System.Windows.Forms.Padding(4);
            this.btnCancelDevice.Name = "btnCancelDevice";
            this.btnCancelDevice.Size = new System.Drawing.Size(73, 33);
            this.btnCancelDevice.TabIndex = 5;
            this.btnCancelDevice.Text = "Отмена";
            this.btnCancelDevice.UseVisualStyleBackColor = true;
            // 
            // btnSelectDevice
            // 
            this.btnSelectDevice.Location = new System.Drawing.Point(204, 4);
            this.btnSelectDevice.Margin = new System.Windows.Forms.Padding(4);
            this.btnSelectDevice.Name = "btnSelectDevice";
            this.btnSelectDevice.Size = new System.Drawing.Size(101, 33);
            this.btnSelectDevice.TabIndex = 7;
            this.btnSelectDevice.Text = "Проверитьи";
            this.btnSelectDevice.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.groupBox_Send);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(471, 281);
            this.panel1.TabIndex = 2;
            // 
            // label5
            // 
            this.label5.Dock = System.Windows.Forms.DockStyle.Top;
            this.label5.Location = new System.Drawing.Point(0, 0);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(471, 160);
            this.label5.TabIndex = 17;
            this.label5.Text = "Task";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // groupBox_Send
            // 
            this.groupBox_Send.AutoSize = true;
            this.groupBox_Send.BackColor = System.Drawing.SystemColors.MenuBar;
            this.groupBox_Send.Controls.Add(this.numUpDown_Text);
            this.groupBox_Send.Controls.Add(this.label4);
            this.groupBox_Send.Controls.Add(this.numUpDown_Signal);
            this.groupBox_Send.Controls.Add(this.label3);
            this.groupBox_Send.Controls.Add(this.groupBox1);
            this.groupBox_Send.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.groupBox_Send.Location = new System.Drawing.Point(0, 160);
            this.groupBox_Send.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox_Send.Name = "groupBox_Send";
            this.groupBox_Send.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox_Send.Size = new System.Drawing.Size(471, 121);
            this.groupBox_Send.TabIndex = 13;
            this.groupBox_Send.TabStop = false;
            // 
            // numUpDown_Text
            // 
            this.numUpDown_Text.Location = new System.Drawing.Point(140, 84);
            this.numUpDown_Text.Margin = new System.Windows.Forms.Padding(4);
            this.numUpDown_Text.Minimum = new decimal(new int[] {
            50,
            0,
            0,
            -2147483648});
            this.numUpDown_Text.Name = "numUpDown_Text";
            this.numUpDown_Text.Size = new System.Drawing.Size(106, 22);
            this.numUpDown_Text.TabIndex = 13;
            this.numUpDown_Text.ValueChanged += new System.EventHandler(this.numUpDown_Text_ValueChanged);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(8, 84);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(131, 32);
            this.label4.TabIndex = 12;
            this.label4.Text = "Температура среды:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numUpDown_Signal
            // 
            this.numUpDown_Signal.Location = new System.Drawing.Point(140, 51);
            this.numUpDown_Signal.Margin = new System.Windows.Forms.Padding(4);
            this.numUpDown_Signal.Maximum = new decimal(new int[] {
            70,
            0,
            0,
            0});
            this.numUpDown_Signal.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            -2147483648});
            this.numUpDown_Signal.Name = "numUpDown_Signal";
            this.numUpDown_Signal.Size = new System.Drawing.Size(106, 22);
            this.numUpDown_Signal.TabIndex = 11;
            this.numUpDown_Signal.ValueChanged += new System.EventHandler(this.numUpDown_Signal_ValueChanged);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 51);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(124, 28);
            this.label3.TabIndex = 10;
            this.label3.Text = "Уровень сигнала";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.numUpDown_CurR);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.numUpDown_CurT);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(267, 12);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox1.Size = new System.Drawing.Size(195, 101);
            this.groupBox1.TabIndex = 11;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Вычислено модулем ПФТ 90/60";
            // 
            // numUpDown_CurR
            // 
            this.numUpDown_CurR.Location = new System.Drawing.Point(105, 71);
            this.numUpDown_CurR.Margin = new System.Windows.Forms.Padding(4);
            this.numUpDown_CurR.Minimum = new decimal(new int[] {
            70,
            0,
            0,
            -2147483648});
            this.numUpDown_CurR.Name = "numUpDown_CurR";
            this.numUpDown_CurR.Size = new System.Drawing.Size(80, 22);
            this.numUpDown_CurR.TabIndex = 3;
            this.numUpDown_CurR.ValueChanged += delegate { this.OnCalibrationValueChanged(); };
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(5, 71);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 23);
            this.label2.TabIndex = 2;
            this.label2.Text = "Сигнал:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numUpDown_CurT
            // 
            this.numUpDown_CurT.CausesValidation = false;
            this.numUpDown_CurT.Location = new System.Drawing.Point(105, 25);
            this.numUpDown_CurT.Margin = new System.Windows.Forms.Padding(4);
            this.numUpDown_CurT.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.numUpDown_CurT.Minimum = new decimal(new int[] {
            500,
            0,
            0,
            -2147483648});
            this.numUpDown_CurT.Name = "numUpDown_CurT";
            this.numUpDown_CurT.Size = new System.Drawing.Size(80, 22);
            this.numUpDown_CurT.TabIndex = 1;
            this.numUpDown_CurT.ValueChanged += delegate { this.ApplyCalibration(); };
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(5, 29);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "Температура:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PFT_90_60_CLB_Form
            // 
            this.AcceptButton = this.button_Ok;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancelDevice;
            this.ClientSize = new System.Drawing.Size(471, 280);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.panel1);
            this.DockPadding.Top = 4;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "PFT_90_60_CLB_Form";
            this.Text = "Выбор прибора";
            this.flowLayoutPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox_Send.ResumeLayout(false);
            this.groupBox_Send.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_Text)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_Signal)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_CurR)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown_CurT)).EndInit();
            this.ResumeLayout(false);

		}

        protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		/// <summary>
		/// Both fields are read as doubles and passed together, and any exception thrown by the
		/// backend is discarded.
		/// </summary>
		private void ApplyCalibration() {
			try
			{
				backend.SetCalibration(Convert.ToDouble(numUpDown_CurT.Value), Convert.ToDouble(numUpDown_CurR.Value));
			}
			catch
			{
			}
		}

		private void OnCalibrationValueChanged()
		{
			ApplyCalibration();
		}

		private void SendSignalLevel(object sender, EventArgs e) {
			if (backend != null)
			{
				// Convert.ToInt32 rounds to the nearest whole number, so the register gets an
				// integer within the control's -10 to 70.
				backend.WriteRegister(0x85, Convert.ToInt32(numUpDown_Signal.Value));
			}
		}

		private void numUpDown_Signal_ValueChanged(object sender, EventArgs e)
		{
			SendSignalLevel(null, null);
		}

		private void numUpDown_Text_ValueChanged(object sender, EventArgs e) {
			if (backend != null)
			{
				// The control runs from -50 to 100, so the backend gets -100 to 50; a shown 20 is
				// sent as -30.
				backend.SetAmbientTemperature((double)numUpDown_Text.Value - 50);
			}
		}

		private void OnClose(object sender, EventArgs e)
		{
			Close();
		}

        private bool Checked
        {
            get
            {
                return isChecked;
            }
            set
            {
                isChecked = value;
            }
        }

        private void RequestMeasurement()
        {
            RawDataReceivedEventArgs raw = new RawDataReceivedEventArgs();
            (raw.Request ?? (raw.Request = raw)).SetCommand(0x11, 0x01);
            if (backend != null)
            {
                backend.Send(new EventHandler<RawDataReceivedEventArgs>(OnData), raw);
            }

        }

        /// <summary>
        /// After a successful reading, these return the recognized values, with the signal clamped.
        /// </summary>
        private decimal CalculatedTemperature
        {
            get { return numUpDown_CurT.Value; }
        }

        private decimal CalculatedSignal
        {
            get { return numUpDown_CurR.Value; }
        }
    }
}
