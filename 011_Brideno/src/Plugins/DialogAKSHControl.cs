/*
 * Lets the user pick channels 1 to 8 and then start or reset a device that is reached through
 * MainControl on the LornelioMain planshet. OnStartClick writes the group-5 parameters, rejects
 * duplicate channel tags, writes the selection, initialises MainControl and sends the start tool
 * command. SetState turns each outcome into UI: state 10 locks the channel group and Start while
 * work runs, and state 11 unlocks them and shows failure text.
 */
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using GarteDex;

namespace Brideno.Plugins
{
	public partial class DialogAKSHControl : UserControl
	{
		private System.ComponentModel.IContainer components;
		private CheckBox checkBox1;
		private CheckBox checkBox2;
		private CheckBox checkBox3;
		private CheckBox checkBox4;
		private Label statusLabel;
		private Panel channelsPanel;
		private CheckBox checkBox5;
		private Label hintLabel;
		private CheckBox checkBox6;
		private CheckBox checkBox7;
		private CheckBox checkBox8;
		private Button selectAllButton;
		private GroupBox channelsGroupBox;
		private Button startButton;
		private Button clearAllButton;
		private Button resetButton;
		private Button stopButton;
		private GroupBox controlGroupBox;

		public DialogAKSHControl()
		{
	    	this.InitializeComponent();
		}

		/// <summary>
		/// Every checked box needs a Tag that parses as a decimal, or ToString or decimal.Parse
		/// throws. If two checked boxes share a tag value, the method returns here: the parameters
		/// are already written, but no selection, command or state change has happened.
		/// </summary>
		private void OnStartClick(object sender, EventArgs e)
		{
			bool check;
			decimal d;
			this.SetBusyState();
			this.SetParameter(5, 0, 100);
			this.SetParameter(5, 1, 2400);
			this.SetParameter(5, 2, 0);
			this.SetParameter(5, 3, 0);
			if (this.IsAk8Mode())
			{
				this.SetParameter(5, 4, 1);
			}
			else
			{
				this.SetParameter(5, 4, 0);
			}
			List<CheckBox> checkBoxes = this.GetChannelBoxes();
			foreach (CheckBox current in checkBoxes)
			{
				if (!current.Checked)
				{
					continue;
				}
				check = false;
				d = decimal.Parse(current.Tag.ToString());
				foreach (CheckBox checkBox in checkBoxes)
				{
					if (checkBox == current || !checkBox.Checked || decimal.Parse(checkBox.Tag.ToString()) != d)
					{
						continue;
					}
					check = true;
				}
				if (check)
				{
					return;
				}
			}
			// Both failures end in state 11, so the user can adjust the selection and press Start
			// again.
			if (!this.WriteChannelSelection())
			{
				this.SetState(11);
				return;
			}
			MainControl mainControl = new MainControl(Brideno.Registration.Planshet.LornelioMain, false);
			if (!mainControl.Init())
			{
				this.SetState(11);
				return;
			}
			byte[] startPayload = new byte[] { 38, 0, 0, 0 };
			this.SendToolCommand(3, 9, startPayload);
			this.SetParameter(0, 0, 100);
			this.SetState(0);
		}

		/// <summary>
		/// After SendValue(6, 100) the calling thread sleeps five seconds, so on the UI thread the
		/// dialog stops responding for that time. State 10 keeps the channels and Start disabled
		/// until then, and an Init failure re-enables them through state 11.
		/// </summary>
		private void ResetDevice()
		{
			this.SetState(10);
			MainControl mainControl = new MainControl(Brideno.Registration.Planshet.LornelioMain, false);
			if (!mainControl.Init())
			{
				this.SetState(11);
				return;
			}
			this.SendValue(6, 100);
			Thread.Sleep(5000);
			this.SetParameter(0, 0, 100);
			this.channelsGroupBox.Enabled = true;
			this.startButton.Enabled = true;
			this.SetState(2);
		}

		/// <summary>
		/// Only states 10 and 11 touch the controls; every other value calls GetState and ignores
		/// its result.
		/// </summary>
		private void SetState(int state)
		{
			switch (state)
			{
				case 0:
				{
					this.GetState();
					break;
				}
				case 1:
				{
					this.GetState();
					break;
				}
				case 2:
				{
					this.GetState();
					break;
				}
				case 3:
				{
					this.GetState();
					break;
				}
				case 4:
				{
					this.GetState();
					break;
				}
				case 5:
				{
					this.GetState();
					break;
				}
				case 6:
				{
					this.GetState();
					break;
				}
				case 7:
				{
					this.GetState();
					break;
				}
				case 8:
				{
					this.GetState();
					break;
				}
				case 9:
				{
					this.GetState();
					break;
				}
				case 10:
				{
					this.channelsGroupBox.Enabled = false;
					this.startButton.Enabled = false;
					this.statusLabel.Text = "??????...";
					this.hintLabel.Text = "";
					break;
				}
				case 11:
				{
					this.channelsGroupBox.Enabled = true;
					this.startButton.Enabled = true;
					this.statusLabel.Text = "?????? ?????? ?? ????????.";
					this.hintLabel.Text = "???????? ????, ???????? ?????? ?????????.";
					break;
				}
				default:
				{
					this.GetState();
					break;
				}
			}
		}

		private void SetParameter(int group, int index, int value)
		{
		}

		/// <summary>
		/// Packs value into two bytes, low byte first, and sends them as tool command 3, 11. For
		/// 2400 that is {96, 9}; values above 65535 keep only the low 16 bits, so 70000 becomes
		/// {112, 17}.
		/// </summary>
		private void SendValue(int command, int value)
		{
			byte[] valueBytes = new byte[] { 0, 0 };
			valueBytes[0] = (byte)value;
			valueBytes[1] = (byte)(value >> 8);
			this.SendToolCommand(3, 11, valueBytes);
		}

		private int GetState()
		{
			return 0;
		}

		private void OnSelectAllClick(object sender, EventArgs e)
		{
			this.channelsPanel.Controls.Cast<Control>().Where(c => c is CheckBox).Select(c => (CheckBox)c).ToList().ForEach(c => c.Checked = true);
		}

		private void OnClearAllClick(object sender, EventArgs e)
		{
			this.channelsPanel.Controls.Cast<Control>().Where(c => c is CheckBox).Select(c => (CheckBox)c).ToList().ForEach(c => c.Checked = false);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				System.ComponentModel.IContainer container = this.components;
				if (container != null)
				{
					container.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Places the channel group on the left and the control group on the right. The channel
		/// boxes sit 23 pixels apart, and each has Tag and Text equal to its channel number;
		/// OnStartClick parses the Tag.
		/// </summary>
		private void InitializeComponent()
		{
			this.channelsGroupBox = new GroupBox();
			this.channelsPanel = new Panel();
			this.checkBox1 = new CheckBox();
			this.checkBox2 = new CheckBox();
			this.checkBox3 = new CheckBox();
			this.checkBox4 = new CheckBox();
			this.checkBox5 = new CheckBox();
			this.checkBox6 = new CheckBox();
			this.checkBox7 = new CheckBox();
			this.checkBox8 = new CheckBox();
			this.selectAllButton = new Button();
			this.clearAllButton = new Button();
			this.controlGroupBox = new GroupBox();
			this.startButton = new Button();
			this.resetButton = new Button();
			this.stopButton = new Button();
			this.statusLabel = new Label();
			this.hintLabel = new Label();
			this.channelsGroupBox.SuspendLayout();
			this.channelsPanel.SuspendLayout();
			this.controlGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// channelsGroupBox
			// 
			this.channelsGroupBox.Controls.Add(this.channelsPanel);
			this.channelsGroupBox.Controls.Add(this.selectAllButton);
			this.channelsGroupBox.Controls.Add(this.clearAllButton);
			this.channelsGroupBox.Location = new Point(3, 3);
			this.channelsGroupBox.Size = new Size(200, 260);
			this.channelsGroupBox.TabIndex = 0;
			this.channelsGroupBox.TabStop = false;
			// 
			// channelsPanel
			// 
			this.channelsPanel.AutoScroll = true;
			this.channelsPanel.Controls.Add(this.checkBox1);
			this.channelsPanel.Controls.Add(this.checkBox2);
			this.channelsPanel.Controls.Add(this.checkBox3);
			this.channelsPanel.Controls.Add(this.checkBox4);
			this.channelsPanel.Controls.Add(this.checkBox5);
			this.channelsPanel.Controls.Add(this.checkBox6);
			this.channelsPanel.Controls.Add(this.checkBox7);
			this.channelsPanel.Controls.Add(this.checkBox8);
			this.channelsPanel.Location = new Point(6, 19);
			this.channelsPanel.Size = new Size(188, 200);
			this.channelsPanel.TabIndex = 0;
			// 
			// checkBox1
			// 
			this.checkBox1.AutoSize = true;
			this.checkBox1.Location = new Point(3, 3);
			this.checkBox1.Size = new Size(80, 17);
			this.checkBox1.TabIndex = 0;
			this.checkBox1.Tag = "1";
			this.checkBox1.Text = "1";
			this.checkBox1.UseVisualStyleBackColor = true;
			// 
			// checkBox2
			// 
			this.checkBox2.AutoSize = true;
			this.checkBox2.Location = new Point(3, 26);
			this.checkBox2.Size = new Size(80, 17);
			this.checkBox2.TabIndex = 1;
			this.checkBox2.Tag = "2";
			this.checkBox2.Text = "2";
			this.checkBox2.UseVisualStyleBackColor = true;
			// 
			// checkBox3
			// 
			this.checkBox3.AutoSize = true;
			this.checkBox3.Location = new Point(3, 49);
			this.checkBox3.Size = new Size(80, 17);
			this.checkBox3.TabIndex = 2;
			this.checkBox3.Tag = "3";
			this.checkBox3.Text = "3";
			this.checkBox3.UseVisualStyleBackColor = true;
			// 
			// checkBox4
			// 
			this.checkBox4.AutoSize = true;
			this.checkBox4.Location = new Point(3, 72);
			this.checkBox4.Size = new Size(80, 17);
			this.checkBox4.TabIndex = 3;
			this.checkBox4.Tag = "4";
			this.checkBox4.Text = "4";
			this.checkBox4.UseVisualStyleBackColor = true;
			// 
			// checkBox5
			// 
			this.checkBox5.AutoSize = true;
			this.checkBox5.Location = new Point(3, 95);
			this.checkBox5.Size = new Size(80, 17);
			this.checkBox5.TabIndex = 4;
			this.checkBox5.Tag = "5";
			this.checkBox5.Text = "5";
			this.checkBox5.UseVisualStyleBackColor = true;
			// 
			// checkBox6
			// 
			this.checkBox6.AutoSize = true;
			this.checkBox6.Location = new Point(3, 118);
			this.checkBox6.Size = new Size(80, 17);
			this.checkBox6.TabIndex = 5;
			this.checkBox6.Tag = "6";
			this.checkBox6.Text = "6";
			this.checkBox6.UseVisualStyleBackColor = true;
			// 
			// checkBox7
			// 
			this.checkBox7.AutoSize = true;
			this.checkBox7.Location = new Point(3, 141);
			this.checkBox7.Size = new Size(80, 17);
			this.checkBox7.TabIndex = 6;
			this.checkBox7.Tag = "7";
			this.checkBox7.Text = "7";
			this.checkBox7.UseVisualStyleBackColor = true;
			// 
			// checkBox8
			// 
			this.checkBox8.AutoSize = true;
			this.checkBox8.Location = new Point(3, 164);
			this.checkBox8.Size = new Size(80, 17);
			this.checkBox8.TabIndex = 7;
			this.checkBox8.Tag = "8";
			this.checkBox8.Text = "8";
			this.checkBox8.UseVisualStyleBackColor = true;
			// 
			// selectAllButton
			// 
			this.selectAllButton.Location = new Point(6, 225);
			this.selectAllButton.Size = new Size(90, 23);
			this.selectAllButton.TabIndex = 1;
			this.selectAllButton.UseVisualStyleBackColor = true;
			this.selectAllButton.Click += new EventHandler(this.OnSelectAllClick);
			// 
			// clearAllButton
			// 
			this.clearAllButton.Location = new Point(104, 225);
			this.clearAllButton.Size = new Size(90, 23);
			this.clearAllButton.TabIndex = 2;
			this.clearAllButton.UseVisualStyleBackColor = true;
			this.clearAllButton.Click += new EventHandler(this.OnClearAllClick);
			// 
			// controlGroupBox
			// 
			this.controlGroupBox.Controls.Add(this.startButton);
			this.controlGroupBox.Controls.Add(this.resetButton);
			this.controlGroupBox.Controls.Add(this.stopButton);
			this.controlGroupBox.Controls.Add(this.statusLabel);
			this.controlGroupBox.Controls.Add(this.hintLabel);
			this.controlGroupBox.Location = new Point(209, 3);
			this.controlGroupBox.Size = new Size(188, 260);
			this.controlGroupBox.TabIndex = 1;
			this.controlGroupBox.TabStop = false;
			// 
			// startButton
			// 
			this.startButton.Location = new Point(6, 19);
			this.startButton.Size = new Size(176, 23);
			this.startButton.TabIndex = 0;
			this.startButton.UseVisualStyleBackColor = true;
			this.startButton.Click += new EventHandler(this.OnStartClick);
			// 
			// resetButton
			// 
			this.resetButton.Location = new Point(6, 48);
			this.resetButton.Size = new Size(176, 23);
			this.resetButton.TabIndex = 1;
			this.resetButton.UseVisualStyleBackColor = true;
			// 
			// stopButton
			// 
			this.stopButton.Location = new Point(6, 77);
			this.stopButton.Size = new Size(176, 23);
			this.stopButton.TabIndex = 2;
			this.stopButton.UseVisualStyleBackColor = true;
			// 
			// statusLabel
			// 
			this.statusLabel.Location = new Point(6, 110);
			this.statusLabel.Size = new Size(176, 40);
			this.statusLabel.TabIndex = 3;
			// 
			// hintLabel
			// 
			this.hintLabel.Location = new Point(6, 155);
			this.hintLabel.Size = new Size(176, 60);
			this.hintLabel.TabIndex = 4;
			// 
			// DialogAKSHControl
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.channelsGroupBox);
			this.Controls.Add(this.controlGroupBox);
			this.Size = new Size(400, 266);
			this.channelsPanel.ResumeLayout(false);
			this.channelsPanel.PerformLayout();
			this.channelsGroupBox.ResumeLayout(false);
			this.controlGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
