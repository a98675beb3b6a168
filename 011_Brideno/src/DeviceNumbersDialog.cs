/*
 * Shows a fixed-size dialog that displays a received request as eight space-separated hex bytes in
 * a borderless text box. It holds the configuration and a Numbers dictionary that starts empty;
 * callers can read or replace both.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Brideno
{
	public partial class DeviceNumbersDialog : Form
	{
		PriborConfig cfg;
		Dictionary<string, string> numbers;
		IContainer components;
		TextBox tbTxData;
		Button btOk;
		public PriborConfig Cfg
		{
			get
			{
				return cfg;
			}
			set
			{
				cfg = value;
			}
		}
		public Dictionary<string, string> Numbers
		{
			get
			{
				return numbers;
			}
			set
			{
				numbers = value;
			}
		}
		public DeviceNumbersDialog(PriborConfig cfg)
		{
			this.cfg = cfg;
			this.numbers = new Dictionary<string, string>();
			this.InitializeComponent();
		}

		/// <summary>
		/// Reads two-wide values at positions 1, 3 and so on up to 15 of the request, and formats
		/// each as lowercase hex padded to two characters, so a value of 10 shows as 0a. Padding
		/// never trims, so a value above 255 prints wider.
		/// </summary>
		public void OnDataReceive(object sender, RawDataReceivedEventArgs e)
		{
			this.tbTxData.Text = e.Request.ConvertToDigit(1, 2).ToString("x").PadLeft(2, '0') + " " + e.Request.ConvertToDigit(3, 2).ToString("x").PadLeft(2, '0') + " " + e.Request.ConvertToDigit(5, 2).ToString("x").PadLeft(2, '0') + " " + e.Request.ConvertToDigit(7, 2).ToString("x").PadLeft(2, '0') + " " + e.Request.ConvertToDigit(9, 2).ToString("x").PadLeft(2, '0') + " " + e.Request.ConvertToDigit(11, 2).ToString("x").PadLeft(2, '0') + " " + e.Request.ConvertToDigit(13, 2).ToString("x").PadLeft(2, '0') + " " + e.Request.ConvertToDigit(15, 2).ToString("x").PadLeft(2, '0');
		}

		protected override void Dispose(bool disposing)
		{
			if ((disposing) && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			this.tbTxData = new System.Windows.Forms.TextBox();
			this.btOk = new System.Windows.Forms.Button();
			base.SuspendLayout();
			this.tbTxData.BackColor = System.Drawing.Color.White;
			this.tbTxData.ForeColor = System.Drawing.Color.Black;
			this.tbTxData.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tbTxData.Location = new System.Drawing.Point(233, 486);
			this.tbTxData.Multiline = true;
			this.tbTxData.Name = "tb_txData";
			this.tbTxData.Size = new System.Drawing.Size(240, 22);
			this.tbTxData.TabIndex = 66;
			this.btOk.Location = new System.Drawing.Point(276, 623);
			this.btOk.Click += new System.EventHandler(this.OnButtonClick);
			this.btOk.Name = "bt_ok";
			this.btOk.Size = new System.Drawing.Size(95, 29);
			this.btOk.TabIndex = 72;
			this.btOk.Text = "Задать";
			this.btOk.UseVisualStyleBackColor = true;
			base.AutoScaleDimensions = new System.Drawing.SizeF(100f, 100f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			base.ClientSize = new System.Drawing.Size(1270, 681);
			base.Controls.Add(this.btOk);
			base.Controls.Add(this.tbTxData);
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DeviceNumbersDialog";
			this.Padding = new System.Windows.Forms.Padding(20, 18, 20, 18);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
