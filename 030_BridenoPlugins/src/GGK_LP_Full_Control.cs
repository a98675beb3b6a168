/*
 * Hosts a WinForms panel that downloads calibration data from a connected VulcanRegistrator and
 * sends gain command words. The Get CLB button issues GET_ALL_CLB, then PCD1_GetAllCLB polls while
 * SetData, called from outside, hands in each received RegData; the cmdLoop and busy fields carry
 * that handshake. After 33 ordered packets, Parse_CLB flattens them into Clb and writes a text
 * record. The device is sent CMD afterwards whether or not the read succeeded.
 */
using System;
using Brideno;
using System.Windows.Forms;

namespace Brideno.Plugins
{

	public class GGK_LP_Full_Control : UserControl
	{
	
		/// <summary>
		/// Set by SetData when a packet arrives; PCD1_GetAllCLB clears it before waiting for each
		/// packet.
		/// </summary>
		bool busy;
		/// <summary>
		/// True only while PCD1_GetAllCLB runs; outside that window SetData ignores incoming data.
		/// </summary>
		bool cmdLoop;
		bool clbLoaded;
		ushort[] clb;
		RegData rd;
		
		System.ComponentModel.IContainer components;
		System.Windows.Forms.Button PCD1_autoTune;
		System.Windows.Forms.ProgressBar progressB;
		System.Windows.Forms.Label label3;
		public System.Windows.Forms.CheckBox Auto_checkBox;
		public System.Windows.Forms.Label CMD_label;
		private Panel panel5;
		private Panel panel4;
		private TableLayoutPanel tableLayoutPanel1;
		private GroupBox CMD;
		public Panel DeviceControl_panel;
		public Panel GainUniversal_panel;
		private Button button2;
		private Button button1;
		private NumericUpDown GainSelectorNUD;
		private NumericUpDown GainValueNUD;

		#region + === Init ===
		
		/// <summary>
		/// Initialize a new instance.
		/// </summary>
		public GGK_LP_Full_Control()
		{
			//
			// 設置 WinForms 設計器所需
			//
			InitializeComponent();

			// The device control panel is only embedded when a VulcanRegistrator is connected at
			// construction time; otherwise DeviceControl_panel stays empty.
			if (Registrator.Current != null && Registrator.Current.Connected)
			{
				Control ctrl = null;
				if (Registrator.Current is VulcanRegistrator)
					ctrl = (Registrator.Current.RegistratorUIHelper as IRegistratorUI).GetDeviceControlControl() as Control;

				if (ctrl != null)
					DeviceControl_panel.Controls.Add(ctrl);
			}
		}
		
		#endregion
		
		#region + === Properties ===
		
		public bool ClbLoaded
		{
			get 
			{
				return clbLoaded;
			}
			set
			{
				clbLoaded = value;
			}
		}

		public ushort[] Clb
		{
			get 
			{
				return clb;
			}
			set
			{
				clb = value;
			}
		}
		
		#endregion

		/// <summary>
		/// Stores the packet and raises busy only during a calibration read, so the polling loop in
		/// PCD1_GetAllCLB sees it.
		/// </summary>
		public void SetData(RegData rd)
		{
			if (cmdLoop)
			{
				this.rd = rd;
				busy = true;
			}
		}

		#region + === Calibrate ===

		/// <summary>
		/// Needs exactly 33 packets and copies 64 words from each, starting at index 34, giving
		/// 2112 values. The values are saved one per line with a 1-based index, as "0001 value".
		/// </summary>
		void Parse_CLB(System.Collections.Generic.List<ushort[]> data)
		{
			System.Collections.Generic.List<ushort> temp = new System.Collections.Generic.List<ushort>();
			if (data.Count != 33)
			{
				throw new Exception("No CLB.");
			}
			
			for (int i = 0; i < 33; i++)
			{
				ushort[] packet = data[i];
				for (int j = 0; j < 0x40; j++)
				{
					temp.Add(packet[j + 0x20 + 2]);
				}
			}
			
			Clb = temp.ToArray();

			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			for (int i = 0; i < Clb.Length; i ++)
				sb.AppendLine((i + 1).ToString("D4") + " " + Clb[i].ToString());
			
			System.IO.File.WriteAllText(RegPaths.RecordedDataPath + @"CLB_" + StringExtentions.GetDateString(true) + @".txt",sb.ToString());
		}
		
		/// <summary>
		/// Reads all calibration packets from the device.
		/// </summary>
		void PCD1_GetAllCLB(VulcanRegistrator reg)
		{
			// Set before the command is sent, so a reply arriving early is not dropped by SetData.
			cmdLoop = true;
			reg.PerformComand(new RegCommand(@"GET_ALL_CLB"), null);
			try
			{
				System.Collections.Generic.List<ushort[]> data = new System.Collections.Generic.List<ushort[]>();
				for (int packetNo = 1; packetNo <= 33; packetNo++)
				{
					busy = false;
					int m = 0;
					// Waits until a packet whose number in DataB[31] is one more than the count
					// collected so far; out-of-order packets are skipped. DoEvents keeps the UI
					// responsive, and after about 100 checks of 50 ms, roughly 5 s, the read
					// fails.
					while (!busy || rd == null || rd.DataB[31] - 1 != data.Count)
					{
						System.Threading.Thread.Sleep(50);
						Application.DoEvents();
						if (m++ > 100)
						{
							throw new Exception("Can not read CLB from device.");
						}
					}

					ushort n = rd.DataB[31];
					Console.WriteLine(n);
					// The high byte of word 32 must be 0x2D, or the read is aborted.
					if ((rd.DataB[32] & 0xFF00) != 0x2D00)
					{
						throw new Exception("Invalid packet type.");
					}

					data.Add(rd.DataB);
					if (n <= progressB.Maximum)
						progressB.Value = n;
				}
				
				Parse_CLB(data);
				ClbLoaded = true;
			}
			finally
			{
				// Always leaves the calibration mode and sends CMD, even after a timeout or a bad
				// packet.
				cmdLoop = false;
				progressB.Value = 0;
				reg.PerformComand(new RegCommand(@"CMD"), null);
			}
		}

		#endregion
		
		#region + === Events ===
		
		void PCD1_autoTuneClick(object sender, EventArgs e)
		{
			if (!(Registrator.Current is VulcanRegistrator))
				return;

			VulcanRegistrator reg = Registrator.Current as VulcanRegistrator;
				try
				{
					PCD1_autoTune.Enabled = false;
					PCD1_GetAllCLB(reg);				
					MessageBox.Show("CLB_PASSED", "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				catch (Exception ex)
				{
					MessageBox.Show("CLB_FAILED" +Environment.NewLine + ex.Message, "Info", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				finally
				{
					PCD1_autoTune.Enabled = true;
				}
		}

		void AutoCheckBoxChanged(object sender, EventArgs e)
		{
			CMD_label.Text = @"";
		}

		void GainUniversal_buttonClick(object sender, EventArgs e)
		{
			// Selector 1 to 4 gives command words 0x2821 to 0x2824.
			GGK_LP_Ldtk.SendCmd((ushort)(0x2820 + (ushort)GainSelectorNUD.Value));
		}

		void FD_GainTest_buttonClick(object sender, EventArgs e)
		{
			// Value 1 to 4 gives command words 0x2811 to 0x2814.
			GGK_LP_Ldtk.SendCmd((ushort)(0x2810 + (ushort)GainValueNUD.Value));
		}
			
		#endregion

		#region + === Dispose ===
		
		protected override void Dispose( bool disposing )
		{
			if( disposing ) {
				if (components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		
		#endregion
		
		#region + === Designer ===

		void InitializeComponent()
		{
			this.PCD1_autoTune = new System.Windows.Forms.Button();
			this.progressB = new System.Windows.Forms.ProgressBar();
			this.label3 = new System.Windows.Forms.Label();
			this.Auto_checkBox = new System.Windows.Forms.CheckBox();
			this.CMD_label = new System.Windows.Forms.Label();
			this.panel5 = new System.Windows.Forms.Panel();
			this.panel4 = new System.Windows.Forms.Panel();
			this.CMD = new System.Windows.Forms.GroupBox();
			this.DeviceControl_panel = new System.Windows.Forms.Panel();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.GainUniversal_panel = new System.Windows.Forms.Panel();
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.GainSelectorNUD = new System.Windows.Forms.NumericUpDown();
			this.GainValueNUD = new System.Windows.Forms.NumericUpDown();
			this.panel5.SuspendLayout();
			this.panel4.SuspendLayout();
			this.CMD.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.GainUniversal_panel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.GainSelectorNUD)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.GainValueNUD)).BeginInit();
			this.SuspendLayout();
			// 
			// PCD1_autoTune
			// 
			this.PCD1_autoTune.Location = new System.Drawing.Point(3, 0);
			this.PCD1_autoTune.Name = "PCD1_autoTune";
			this.PCD1_autoTune.Size = new System.Drawing.Size(75, 46);
			this.PCD1_autoTune.TabIndex = 0;
			this.PCD1_autoTune.Text = "Get CLB";
			this.PCD1_autoTune.UseVisualStyleBackColor = true;
			this.PCD1_autoTune.Click += new System.EventHandler(this.PCD1_autoTuneClick);
			// 
			// progressB
			// 
			this.progressB.Location = new System.Drawing.Point(3, 52);
			this.progressB.Maximum = 33;
			this.progressB.Name = "progressB";
			this.progressB.Size = new System.Drawing.Size(75, 23);
			this.progressB.TabIndex = 1;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(6, 40);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(103, 13);
			this.label3.TabIndex = 2;
			this.label3.Text = "label3";
			// 
			// Auto_checkBox
			// 
			this.Auto_checkBox.AutoSize = true;
			this.Auto_checkBox.Location = new System.Drawing.Point(9, 20);
			this.Auto_checkBox.Name = "Auto_checkBox";
			this.Auto_checkBox.Size = new System.Drawing.Size(109, 17);
			this.Auto_checkBox.TabIndex = 3;
			this.Auto_checkBox.Text = "Auto calibrate";
			this.Auto_checkBox.UseVisualStyleBackColor = true;
			this.Auto_checkBox.CheckedChanged += new System.EventHandler(this.AutoCheckBoxChanged);
			// 
			// CMD_label
			// 
			this.CMD_label.AutoSize = true;
			this.CMD_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.CMD_label.Location = new System.Drawing.Point(17, 52);
			this.CMD_label.Name = "CMD_label";
			this.CMD_label.Size = new System.Drawing.Size(31, 20);
			this.CMD_label.TabIndex = 4;
			this.CMD_label.Text = "GL";
			// 
			// panel5
			// 
			this.panel5.Controls.Add(this.PCD1_autoTune);
			this.panel5.Controls.Add(this.progressB);
			this.panel5.Location = new System.Drawing.Point(3, 3);
			this.panel5.Name = "panel5";
			this.panel5.Size = new System.Drawing.Size(87, 81);
			this.panel5.TabIndex = 5;
			this.panel5.Visible = false;
			// 
			// panel4
			// 
			this.panel4.Controls.Add(this.CMD);
			this.panel4.Location = new System.Drawing.Point(3, 90);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(151, 82);
			this.panel4.TabIndex = 6;
			// 
			// CMD
			// 
			this.CMD.Controls.Add(this.CMD_label);
			this.CMD.Controls.Add(this.Auto_checkBox);
			this.CMD.Controls.Add(this.label3);
			this.CMD.Dock = System.Windows.Forms.DockStyle.Fill;
			this.CMD.Location = new System.Drawing.Point(0, 0);
			this.CMD.Name = "CMD";
			this.CMD.Size = new System.Drawing.Size(151, 82);
			this.CMD.TabIndex = 5;
			this.CMD.TabStop = false;
			this.CMD.Text = "Logs";
			// 
			// DeviceControl_panel
			// 
			this.DeviceControl_panel.Location = new System.Drawing.Point(3, 178);
			this.DeviceControl_panel.Name = "DeviceControl_panel";
			this.DeviceControl_panel.Size = new System.Drawing.Size(270, 402);
			this.DeviceControl_panel.TabIndex = 7;
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.AutoSize = true;
			this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel1.ColumnCount = 1;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Controls.Add(this.GainUniversal_panel, 0, 3);
			this.tableLayoutPanel1.Controls.Add(this.panel4, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.panel5, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.DeviceControl_panel, 0, 2);
			this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 3);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 4;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.Size = new System.Drawing.Size(276, 648);
			this.tableLayoutPanel1.TabIndex = 8;
			// 
			// GainUniversal_panel
			// 
			this.GainUniversal_panel.Controls.Add(this.GainValueNUD);
			this.GainUniversal_panel.Controls.Add(this.GainSelectorNUD);
			this.GainUniversal_panel.Controls.Add(this.button1);
			this.GainUniversal_panel.Controls.Add(this.button2);
			this.GainUniversal_panel.Location = new System.Drawing.Point(3, 586);
			this.GainUniversal_panel.Name = "GainUniversal_panel";
			this.GainUniversal_panel.Size = new System.Drawing.Size(200, 59);
			this.GainUniversal_panel.TabIndex = 9;
			this.GainUniversal_panel.Visible = false;
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(3, 32);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(102, 23);
			this.button1.TabIndex = 1;
			this.button1.Text = "FD_GainTest";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new System.EventHandler(this.FD_GainTest_buttonClick);
			// 
			// button2
			// 
			this.button2.Location = new System.Drawing.Point(3, 3);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(102, 23);
			this.button2.TabIndex = 2;
			this.button2.Text = "GainMessage";
			this.button2.UseVisualStyleBackColor = true;
			this.button2.Click += new System.EventHandler(this.GainUniversal_buttonClick);
			// 
			// GainSelectorNUD
			// 
			this.GainSelectorNUD.Location = new System.Drawing.Point(111, 6);
			this.GainSelectorNUD.Maximum = new decimal(new int[] {
			4,
			0,
			0,
			0});
			this.GainSelectorNUD.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.GainSelectorNUD.Name = "GainSelectorNUD";
			this.GainSelectorNUD.Size = new System.Drawing.Size(40, 20);
			this.GainSelectorNUD.TabIndex = 3;
			this.GainSelectorNUD.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			// 
			// GainValueNUD
			// 
			this.GainValueNUD.Location = new System.Drawing.Point(111, 32);
			this.GainValueNUD.Maximum = new decimal(new int[] {
			4,
			0,
			0,
			0});
			this.GainValueNUD.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.GainValueNUD.Name = "GainValueNUD";
			this.GainValueNUD.Size = new System.Drawing.Size(40, 20);
			this.GainValueNUD.TabIndex = 3;
			this.GainValueNUD.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			// 
			// GGK_LP_Full_Control
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "GGK_LP_Full_Control";
			this.Size = new System.Drawing.Size(279, 657);
			this.panel5.ResumeLayout(false);
			this.panel4.ResumeLayout(false);
			this.CMD.ResumeLayout(false);
			this.CMD.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.GainUniversal_panel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.GainSelectorNUD)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.GainValueNUD)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		
		#endregion
	}
}
