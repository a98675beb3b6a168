using System;
using System.Windows.Forms;
using System.Drawing;
using Brideno.Controls;

namespace  Brideno.Plugins
{
	partial class SpecReceiveStatusControl
	{
		private System.ComponentModel.IContainer components = null;
		protected System.Windows.Forms.Label Answer_Status;
		protected ExchangeIndicator ExchangeIndicator;
		protected System.Windows.Forms.ProgressBar Nakopl_progressBar;
		private System.Windows.Forms.GroupBox _accumTimeBox;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Windows.Forms.GroupBox groupBoxAccum = new GroupBox();
			this.Nakopl_progressBar = new System.Windows.Forms.ProgressBar();
			this.Answer_Status = new System.Windows.Forms.Label();
			this.ExchangeIndicator = new Brideno.Controls.ExchangeIndicator();
			this._accumTimeBox = new GroupBox();
			groupBoxAccum.SuspendLayout();
			this._accumTimeBox.SuspendLayout();
			this.SuspendLayout();
			//
			// groupBoxAccum
			//
			groupBoxAccum.Controls.Add(this.Nakopl_progressBar);
			groupBoxAccum.Controls.Add(this.Answer_Status);
			groupBoxAccum.Controls.Add(this.ExchangeIndicator);
			groupBoxAccum.Dock = DockStyle.Fill;
			groupBoxAccum.Location = new System.Drawing.Point(0, 0);
			groupBoxAccum.Name = "groupBoxAccum";
			groupBoxAccum.Size = new System.Drawing.Size(235, 179);
			groupBoxAccum.TabIndex = 0;
			groupBoxAccum.TabStop = false;
			groupBoxAccum.Text = "Статус";
			//
			// Nakopl_progressBar
			//
			this.Nakopl_progressBar.Location = new System.Drawing.Point(16, 17);
			this.Nakopl_progressBar.Name = "Nakopl_progressBar";
			this.Nakopl_progressBar.Size = new System.Drawing.Size(128, 15);
			this.Nakopl_progressBar.Step = 6667;
			this.Nakopl_progressBar.TabIndex = 14;
			//
			// Answer_Status
			//
			this.Answer_Status.ForeColor = System.Drawing.Color.Yellow;
			this.Answer_Status.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.Answer_Status.Location = new System.Drawing.Point(16, 35);
			this.Answer_Status.Name = "Answer_Status";
			this.Answer_Status.Size = new System.Drawing.Size(208, 128);
			this.Answer_Status.TabIndex = 17;
			//
			// ExchangeIndicator
			//
			this.ExchangeIndicator.ActivityIndicatorType = Brideno.Controls.ExchangeIndicatorTypeEnum.LastExternalChange;
			this.ExchangeIndicator.Colors.ActiveOff2IntCommOnColor = System.Drawing.Color.Orange;
			this.ExchangeIndicator.Colors.ActiveOn2IntCommOffColor = System.Drawing.Color.Yellow;
			this.ExchangeIndicator.Colors.OffIndicatorColor = System.Drawing.Color.Maroon;
			this.ExchangeIndicator.Colors.Silenc2IntCommOnColor = System.Drawing.Color.AliceBlue;
			this.ExchangeIndicator.Colors.SilentOn2ActiveOffColor = System.Drawing.Color.DarkSalmon;
			this.ExchangeIndicator.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.ExchangeIndicator.LastSendReceiveCommEventTime = new System.DateTime(((long)(0)));
			this.ExchangeIndicator.Location = new System.Drawing.Point(3, 159);
			this.ExchangeIndicator.Name = "ExchangeIndicator";
			this.ExchangeIndicator.NoActivityTimeoutMs = 3600000F;
			this.ExchangeIndicator.OutIndicatorColor = System.Drawing.Color.Red;
			this.ExchangeIndicator.ShowLastExchangeTimeTitleText = true;
			this.ExchangeIndicator.Size = new System.Drawing.Size(229, 17);
			this.ExchangeIndicator.TabIndex = 0;
			this.ExchangeIndicator.TimerInterval = 500;
			//
			// _accumTimeBox
			//
			this._accumTimeBox.Controls.Add(groupBoxAccum);
			this._accumTimeBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this._accumTimeBox.Location = new System.Drawing.Point(0, 0);
			this._accumTimeBox.Name = "_accumTimeBox";
			this._accumTimeBox.Size = new System.Drawing.Size(235, 179);
			this._accumTimeBox.TabIndex = 0;
			this._accumTimeBox.TabStop = false;
			this._accumTimeBox.Text = "Накопление";
			//
			// SpecReceiveStatusControl
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._accumTimeBox);
			this.Name = "SpecReceiveStatusControl";
			this.Size = new System.Drawing.Size(235, 179);
			groupBoxAccum.ResumeLayout(false);
			this._accumTimeBox.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
