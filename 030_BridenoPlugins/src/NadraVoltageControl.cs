/*
 * Watches incoming registrator data and, while the checkbox is ticked, nudges the registrator's
 * set voltage one unit at a time to keep channel V near the target field. OnData compares the
 * scaled reading with the target and, past the allowed deviation, sends a SetU command. It then
 * shows the reading and starts timer t, which blocks further steps until Tick stops it.
 */
#pragma warning disable 1591
#region Using directives


using Brideno;

using System;
using System.Drawing;
using System.Windows.Forms;

#endregion


namespace Brideno.Plugins
{
	public class NadraVoltageControl : UserControl
	{
		/// <summary>
		/// Previous value of word 30 of the raw data; -1 means no reading yet, so the first reading
		/// never matches.
		/// </summary>
		int acvol = -1;

		private System.ComponentModel.IContainer components;

		private CheckBox onoffbox;
		private NumericUpDown savedVoltageControl;
		private Label lSaved;
		private Label v;
		private Timer t;
		private Label label1;
		private NumericUpDown maxVDiffControl;
		private Label label2;
		private Label label3;
		private NumericUpDown voltageControl;
		private Label deltaV;


		public NadraVoltageControl()
		{
			InitializeComponent();
		}

		public void OnData(RegistredData data, RegData raw)
		{
			if (raw.HasNewData)
			{
				
				ushort acVolt = raw.DataB[30];
				VulcanRegistrator reg = Registrator.Current as VulcanRegistrator;

				// Stepping proceeds only when word 30 repeats the previous reading.
				bool NeedChange = acVolt == acvol;

				acvol = acVolt;

				if ((data.Chanels.ContainsKey(Constants.V) && (!this.IsDisposed)) && NeedChange)
				{

					//только если знаем какое напряжение выставить - выставляем
					if (reg != null && onoffbox.Checked)
					{
						// Example: a channel value of 2150 becomes 215.0, so delta against the
						// default target 220 is -5.
						double value = (double)data.Chanels[Constants.V] / 10;

						double delta = value - (double)savedVoltageControl.Value;

						// The limit is exclusive: with the default 5, a delta of -5 does nothing
						// and -6 steps.
						if (!(Math.Abs(delta) <= (double)maxVDiffControl.Value))
                        {
							// Steps against the deviation: a low reading gives LastUSet + 1.
							int nv = (int)reg.LastUSet + (delta < 0 ? 1 : -1);

							// A running timer means a step was sent under two seconds ago, so
							// steps are spaced by at least the timer interval.
							if (!t.Enabled && reg.LastUSet > 0 && nv < reg.MaxVoltage && nv >0)
                            {
								if (nv < voltageControl.Value)
								{
									reg.PerformComand(new RegCommand(RegCommandType.SetU, new decimal[] { nv, reg.LastISet }), null);

									deltaV.Text = (delta < 0 ? "-" : "+") + " " + Math.Abs(value).ToString() + "В";
									deltaV.Visible = true;
									t.Start();
								}
                            }

						}
					}



				}

			}
		}

		private void OnOffChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Ends the pause started in OnData and lets the next step through.
		/// </summary>
		private void Tick(object a, EventArgs b)

        {
			deltaV.Visible = false;
			deltaV.Text = "";

			t.Stop();
		}



		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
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
			this.components = new System.ComponentModel.Container();
			this.onoffbox = new System.Windows.Forms.CheckBox();
			this.savedVoltageControl = new System.Windows.Forms.NumericUpDown();
			this.lSaved = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.maxVDiffControl = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.v = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.voltageControl = new System.Windows.Forms.NumericUpDown();
			this.deltaV = new System.Windows.Forms.Label();
			this.t = new System.Windows.Forms.Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.savedVoltageControl)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.maxVDiffControl)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.voltageControl)).BeginInit();
			this.SuspendLayout();
			// 
			// onoffbox
			// 
			this.onoffbox.AutoSize = true;
			this.onoffbox.Location = new System.Drawing.Point(3, 3);
			this.onoffbox.Name = "onoffbox";
			this.onoffbox.Size = new System.Drawing.Size(98, 30);
			this.onoffbox.TabIndex = 0;
			this.onoffbox.Text = "Контроль 220V";
			this.onoffbox.UseVisualStyleBackColor = true;
			this.onoffbox.CheckedChanged += new System.EventHandler(this.OnOffChanged);
			// 
			// savedVoltageControl
			// 
			this.savedVoltageControl.Location = new System.Drawing.Point(3, 57);
			this.savedVoltageControl.Maximum = new decimal(new int[] {
            300,
            0,
            0,
            0});
			this.savedVoltageControl.Name = "savedVoltageControl";
			this.savedVoltageControl.Size = new System.Drawing.Size(74, 20);
			this.savedVoltageControl.TabIndex = 1;
			this.savedVoltageControl.Value = new decimal(new int[] {
            220,
            0,
            0,
            0});
			// 
			// lSaved
			// 
			this.lSaved.AutoSize = true;
			this.lSaved.Location = new System.Drawing.Point(0, 41);
			this.lSaved.Name = "lSaved";
			this.lSaved.Size = new System.Drawing.Size(127, 13);
			this.lSaved.TabIndex = 4;
			this.lSaved.Text = "Необходимое значение";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(0, 136);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(132, 13);
			this.label1.TabIndex = 4;
			this.label1.Text = "Максимальное отклонение";
			// 
			// maxVDiffControl
			// 
			this.maxVDiffControl.Location = new System.Drawing.Point(3, 152);
			this.maxVDiffControl.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.maxVDiffControl.Name = "maxVDiffControl";
			this.maxVDiffControl.Size = new System.Drawing.Size(74, 20);
			this.maxVDiffControl.TabIndex = 1;
			this.maxVDiffControl.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(81, 60);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(14, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "V";
			// 
			// v
			// 
			this.v.AutoSize = true;
			this.v.Location = new System.Drawing.Point(81, 155);
			this.v.Name = "v";
			this.v.Size = new System.Drawing.Size(14, 13);
			this.v.TabIndex = 2;
			this.v.Text = "V";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(0, 90);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(149, 13);
			this.label3.TabIndex = 4;
			this.label3.Text = "Максимальной напряжение";
			// 
			// voltageControl
			// 
			this.voltageControl.Location = new System.Drawing.Point(3, 106);
			this.voltageControl.Maximum = new decimal(new int[] {
            300,
            0,
            0,
            0});
			this.voltageControl.Name = "voltageControl";
			this.voltageControl.Size = new System.Drawing.Size(74, 20);
			this.voltageControl.TabIndex = 1;
			this.voltageControl.Value = new decimal(new int[] {
            240,
            0,
            0,
            0});
			// 
			// deltaV
			// 
			this.deltaV.AutoSize = true;
			this.deltaV.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.deltaV.ForeColor = System.Drawing.Color.Green;
			this.deltaV.Location = new System.Drawing.Point(0, 199);
			this.deltaV.Name = "deltaV";
			this.deltaV.Size = new System.Drawing.Size(43, 13);
			this.deltaV.TabIndex = 3;
			this.deltaV.Text = "deltaV";
			this.deltaV.Visible = false;
			// 
			// t
			// 
			this.t.Interval = 2000;
			this.t.Tick += new System.EventHandler(this.Tick);
			// 
			// NadraVoltageControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.deltaV);
			this.Controls.Add(this.voltageControl);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.v);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.maxVDiffControl);
			this.Controls.Add(this.lSaved);
			this.Controls.Add(this.savedVoltageControl);
			this.Controls.Add(this.onoffbox);
			this.Name = "NadraVoltageControl";
			this.Size = new System.Drawing.Size(148, 317);
			((System.ComponentModel.ISupportInitialize)(this.savedVoltageControl)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.maxVDiffControl)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.voltageControl)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
        #endregion

    }
}
