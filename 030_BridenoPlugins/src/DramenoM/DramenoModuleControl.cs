/*
 * Builds a WinForms panel for one HardFlash module, showing its name, an info line, an fps line
 * and one DramenoCommandControl per command, whose values callers later update by command name.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace DramenoM
{
	public class DramenoModuleControl : UserControl
	{
		private System.ComponentModel.IContainer components = null;
		private GroupBox grpName;
		private Label lblInfo;
		private Label lblFps;
		private FlowLayoutPanel pnlCmds;
		private FlowLayoutPanel pnlMain;

		public DramenoModuleControl()
		{
			InitializeComponent();
		}

		public DramenoModuleControl(HardFlash hf)
		{
			InitializeComponent();
			grpName.Text = hf.Name;
			lblInfo.Text = string.Format(
				"Addr: {1}, Type: {2}, Len:{3} mm", hf.DeviceNumber, hf.Adress, hf.DeviceType, hf.LenMM);

			DramenoCmdDesc[] cmds = hf.Commands;
			for (int i = 0; i < cmds.Length; i++)
			{
				// Each command control gets the module's address along with its descriptor.
				DramenoCommandControl kcc = new DramenoCommandControl(cmds[i], hf.Adress);
				pnlCmds.Controls.Add(kcc);
			}

		}

		public void SetCommandValue(string cmdName, decimal val)
		{
			foreach (object ob in pnlCmds.Controls)
			{
				DramenoCommandControl kcc = ob as DramenoCommandControl;
				if (kcc == null)
					continue;

				// A control without a descriptor yields a null name, so it matches only a null
				// cmdName; every matching control is updated, not just the first.
				string name = kcc.DramenoCmd == null ? null : kcc.DramenoCmd.Name;
				if (name == cmdName)
					kcc.SetValue(val);
			}
		}

		public void SetFps(double fps)
		{
			// The "f" format gives two decimals, so 29.974 shows as "fps: 29.97".
			lblFps.Text = "fps: " + fps.ToString("f");
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.grpName = new GroupBox();
			this.pnlMain = new FlowLayoutPanel();
			this.lblInfo = new Label();
			this.lblFps = new Label();
			this.pnlCmds = new FlowLayoutPanel();
			this.grpName.SuspendLayout();
			this.pnlMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpName
			// 
			this.grpName.AutoSize = true;
			this.grpName.Controls.Add(this.pnlMain);
			this.grpName.Dock = DockStyle.Fill;
			this.grpName.Location = new Point(0, 0);
			this.grpName.Name = "grpName";
			this.grpName.Size = new Size(212, 78);
			this.grpName.TabIndex = 0;
			this.grpName.TabStop = false;
			this.grpName.Text = "Module";
			// 
			// pnlMain
			// 
			this.pnlMain.AutoSize = true;
			this.pnlMain.Controls.Add(this.lblInfo);
			this.pnlMain.Controls.Add(this.lblFps);
			this.pnlMain.Controls.Add(this.pnlCmds);
			this.pnlMain.FlowDirection = FlowDirection.TopDown;
			this.pnlMain.Location = new Point(6, 19);
			this.pnlMain.Name = "pnlMain";
			this.pnlMain.Size = new Size(200, 40);
			this.pnlMain.TabIndex = 3;
			this.pnlMain.WrapContents = false;
			// 
			// lblInfo
			// 
			this.lblInfo.AutoSize = true;
			this.lblInfo.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
			this.lblInfo.Location = new Point(3, 0);
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Size = new Size(41, 13);
			this.lblInfo.TabIndex = 0;
			this.lblInfo.Text = "Info";
			// 
			// lblFps
			// 
			this.lblFps.AutoSize = true;
			this.lblFps.Location = new Point(3, 13);
			this.lblFps.Name = "lblFps";
			this.lblFps.Size = new Size(33, 13);
			this.lblFps.TabIndex = 1;
			this.lblFps.Text = "fps: ";
			// 
			// pnlCmds
			// 
			this.pnlCmds.AutoSize = true;
			this.pnlCmds.FlowDirection = FlowDirection.TopDown;
			this.pnlCmds.Location = new Point(3, 29);
			this.pnlCmds.Name = "pnlCmds";
			this.pnlCmds.Size = new Size(0, 0);
			this.pnlCmds.TabIndex = 2;
			this.pnlCmds.WrapContents = false;
			// 
			// DramenoModuleControl
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.AutoSize = true;
			this.Controls.Add(this.grpName);
			this.Name = "DramenoModuleControl";
			this.Size = new Size(212, 78);
			this.grpName.ResumeLayout(false);
			this.grpName.PerformLayout();
			this.pnlMain.ResumeLayout(false);
			this.pnlMain.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
