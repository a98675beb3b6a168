/*
 * Builds a WinForms side panel that shows error and recovery counts, a flash-info string and a
 * list of command controls. SetData fills the labels and rebuilds the command list only when its
 * size changes: commands with null Values become buttons whose click calls Send, and the others
 * become value controls. Each control keeps its command in Tag, which SetRegistring,
 * SetCommandValue and btn_Click read back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Brideno.Plugins.Drameno76;
namespace Brideno.Plugins
{
	public class Drameno_M76_Side_Control : UserControl
	{
		private System.ComponentModel.IContainer components;
		private FlowLayoutPanel flpContainer;
		private Panel pnlInfo;
		private Label lblRecoveries;
		private Label lblFlashErrors;
		private Label lblErrors;
		private Label lblFlashes;
		private FlowLayoutPanel flpCommands;
		private Panel panel4;
		private Label lblErrCount;
		private Label lblRecoversCount;
		public Drameno_M76_Side_Control()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Toggles only controls whose Tag command has DisableOnStartRegistring set. All other
		/// controls keep their current state.
		/// </summary>
		public void SetRegistring(bool registring)
		{
			foreach (object o in flpCommands.Controls)
			{
				Control c = o as Control;
				Drameno76Command ccmd = c != null ? c.Tag as Drameno76Command : null;
				if (ccmd == null || !ccmd.DisableOnStartRegistring)
					continue;

				c.Enabled = !registring;
			}
		}
		public void SetData(int errCount, int recoverCount, string flashesInfo, List<Drameno76Command> commands)
		{
			lblErrCount.Text = string.Format("{0}", errCount);
			lblRecoversCount.Text = string.Format("{0}", recoverCount);
			lblFlashErrors.Text = flashesInfo;
			// Compares counts only: 3 existing controls and a new list of 3 commands keeps the old
			// controls, even if the commands differ.
			if (flpCommands.Controls.Count != commands.Count)
			{
				flpCommands.Controls.Clear();
				foreach (Drameno76Command cmd in commands)
				{
					if (cmd.Values == null)
					{
						Button btn = new Button() { Text = cmd.Name, Tag = cmd, AutoSize = true };
						btn.Click += btn_Click;
						flpCommands.Controls.Add(btn);
					}
					else
						flpCommands.Controls.Add(new DramenoM76ValuesCmd_Controlcs(cmd) { Tag = cmd });
				}
			}
		}
		/// <summary>
		/// Updates every value control whose command matches both address and name, so duplicates
		/// all get the value.
		/// </summary>
		public void SetCommandValue(int adress, string name, int val)
		{
			foreach (Control c in flpCommands.Controls)
				if (c is DramenoM76ValuesCmd_Controlcs vd)
					if (vd.Tag is Drameno76Command cmd)
						if (cmd.Adress == adress && cmd.Name == name)
							vd.SetValue(val);
		}
		/// <summary>
		/// Returns early when the sender is not a button or its Tag holds no command.
		/// </summary>
		void btn_Click(object sender, EventArgs e)
		{
			Control c = sender as Control;
			Button btn = c as Button;
			Drameno76Command cmd;
			if (btn == null)
				return;
			cmd = btn.Tag as Drameno76Command;
			if (cmd == null)
				return;
			cmd.Send();
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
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
			this.flpContainer = new System.Windows.Forms.FlowLayoutPanel();
			this.pnlInfo = new System.Windows.Forms.Panel();
			this.lblErrCount = new System.Windows.Forms.Label();
			this.lblErrors = new System.Windows.Forms.Label();
			this.lblFlashes = new System.Windows.Forms.Label();
			this.lblFlashErrors = new System.Windows.Forms.Label();
			this.flpCommands = new System.Windows.Forms.FlowLayoutPanel();
			this.panel4 = new System.Windows.Forms.Panel();
			this.lblRecoversCount = new System.Windows.Forms.Label();
			this.lblRecoveries = new System.Windows.Forms.Label();
			this.flpContainer.SuspendLayout();
			this.pnlInfo.SuspendLayout();
			this.panel4.SuspendLayout();
			this.SuspendLayout();
			// 
			// flpContainer
			// 
			this.flpContainer.AutoSize = true;
			this.flpContainer.Controls.Add(this.pnlInfo);
			this.flpContainer.Controls.Add(this.panel4);
			this.flpContainer.Controls.Add(this.lblFlashes);
			this.flpContainer.Controls.Add(this.lblFlashErrors);
			this.flpContainer.Controls.Add(this.flpCommands);
			this.flpContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.flpContainer.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.flpContainer.Location = new System.Drawing.Point(0, 0);
			this.flpContainer.Name = "flpContainer";
			this.flpContainer.Size = new System.Drawing.Size(155, 209);
			this.flpContainer.TabIndex = 0;
			// 
			// pnlInfo
			// 
			this.pnlInfo.Controls.Add(this.lblErrCount);
			this.pnlInfo.Controls.Add(this.lblErrors);
			this.pnlInfo.Location = new System.Drawing.Point(3, 3);
			this.pnlInfo.Name = "pnlInfo";
			this.pnlInfo.Size = new System.Drawing.Size(135, 15);
			this.pnlInfo.TabIndex = 0;
			// 
			// lblFlashErrors
			// 
			this.lblFlashErrors.AutoSize = true;
			this.lblFlashErrors.Location = new System.Drawing.Point(3, 63);
			this.lblFlashErrors.Name = "lblFlashErrors";
			this.lblFlashErrors.Size = new System.Drawing.Size(13, 13);
			this.lblFlashErrors.TabIndex = 2;
			this.lblFlashErrors.Text = "0";
			// 
			// lblFlashes
			// 
			this.lblFlashes.AutoSize = true;
			this.lblFlashes.Location = new System.Drawing.Point(3, 45);
			this.lblFlashes.Margin = new System.Windows.Forms.Padding(3, 3, 3, 5);
			this.lblFlashes.Name = "lblFlashes";
			this.lblFlashes.Size = new System.Drawing.Size(137, 13);
			this.lblFlashes.TabIndex = 1;
			this.lblFlashes.Text = "Вспышки:";
			// 
			// lblErrCount
			// 
			this.lblErrCount.AutoSize = true;
			this.lblErrCount.Location = new System.Drawing.Point(97, 0);
			this.lblErrCount.Name = "lblErrCount";
			this.lblErrCount.Size = new System.Drawing.Size(13, 13);
			this.lblErrCount.TabIndex = 1;
			this.lblErrCount.Text = "0";
			// 
			// lblErrors
			// 
			this.lblErrors.AutoSize = true;
			this.lblErrors.Location = new System.Drawing.Point(3, 0);
			this.lblErrors.Name = "lblErrors";
			this.lblErrors.Size = new System.Drawing.Size(91, 13);
			this.lblErrors.TabIndex = 0;
			this.lblErrors.Text = "Измерений: 0 ";
			// 
			// flpCommands
			// 
			this.flpCommands.AutoSize = true;
			this.flpCommands.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.flpCommands.Location = new System.Drawing.Point(3, 86);
			this.flpCommands.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
			this.flpCommands.Name = "flpCommands";
			this.flpCommands.Size = new System.Drawing.Size(0, 0);
			this.flpCommands.TabIndex = 3;
			// 
			// panel4
			// 
			this.panel4.Controls.Add(this.lblRecoversCount);
			this.panel4.Controls.Add(this.lblRecoveries);
			this.panel4.Location = new System.Drawing.Point(3, 24);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(135, 15);
			this.panel4.TabIndex = 4;
			// 
			// lblRecoveries
			// 
			this.lblRecoveries.AutoSize = true;
			this.lblRecoveries.Location = new System.Drawing.Point(3, 0);
			this.lblRecoveries.Name = "lblRecoveries";
			this.lblRecoveries.Size = new System.Drawing.Size(88, 13);
			this.lblRecoveries.TabIndex = 0;
			this.lblRecoveries.Text = "0";
			// 
			// lblRecoversCount
			// 
			this.lblRecoversCount.AutoSize = true;
			this.lblRecoversCount.Location = new System.Drawing.Point(97, 0);
			this.lblRecoversCount.Name = "lblRecoversCount";
			this.lblRecoversCount.Size = new System.Drawing.Size(13, 13);
			this.lblRecoversCount.TabIndex = 1;
			this.lblRecoversCount.Text = "0";
			// 
			// Drameno_M76_Side_Control
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.Controls.Add(this.flpContainer);
			this.Name = "Drameno_M76_Side_Control";
			this.Size = new System.Drawing.Size(155, 209);
			this.Tag = "";
			this.flpContainer.ResumeLayout(false);
			this.flpContainer.PerformLayout();
			this.pnlInfo.ResumeLayout(false);
			this.pnlInfo.PerformLayout();
			this.panel4.ResumeLayout(false);
			this.panel4.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
