namespace DramenoM
{
	partial class DramenoModuleControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.Info_label = new System.Windows.Forms.Label();
			this.FPS_label = new System.Windows.Forms.Label();
			this.Cmd_flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.groupBox1.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.AutoSize = true;
			this.groupBox1.Controls.Add(this.flowLayoutPanel1);
			this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBox1.Location = new System.Drawing.Point(0, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(212, 78);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "groupBox";
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.AutoSize = true;
			this.flowLayoutPanel1.Controls.Add(this.Info_label);
			this.flowLayoutPanel1.Controls.Add(this.FPS_label);
			this.flowLayoutPanel1.Controls.Add(this.Cmd_flowLayoutPanel);
			this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.flowLayoutPanel1.Location = new System.Drawing.Point(6, 19);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new System.Drawing.Size(200, 40);
			this.flowLayoutPanel1.TabIndex = 3;
			this.flowLayoutPanel1.WrapContents = false;
			// 
			// Info_label
			// 
			this.Info_label.AutoSize = true;
			this.Info_label.Location = new System.Drawing.Point(3, 0);
			this.Info_label.Name = "Info_label";
			this.Info_label.Size = new System.Drawing.Size(35, 13);
			this.Info_label.TabIndex = 0;
			this.Info_label.Text = "label1";
			// 
			// FPS_label
			// 
			this.FPS_label.AutoSize = true;
			this.FPS_label.Location = new System.Drawing.Point(3, 13);
			this.FPS_label.Name = "FPS_label";
			this.FPS_label.Size = new System.Drawing.Size(33, 13);
			this.FPS_label.TabIndex = 1;
			this.FPS_label.Text = "FPS: ";
			// 
			// Cmd_flowLayoutPanel
			// 
			this.Cmd_flowLayoutPanel.AutoSize = true;
			this.Cmd_flowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.Cmd_flowLayoutPanel.Location = new System.Drawing.Point(3, 29);
			this.Cmd_flowLayoutPanel.Name = "Cmd_flowLayoutPanel";
			this.Cmd_flowLayoutPanel.Size = new System.Drawing.Size(0, 0);
			this.Cmd_flowLayoutPanel.TabIndex = 2;
			this.Cmd_flowLayoutPanel.WrapContents = false;
			// 
			// DramenoModuleControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.Controls.Add(this.groupBox1);
			this.Name = "DramenoModuleControl";
			this.Size = new System.Drawing.Size(212, 78);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label Info_label;
		private System.Windows.Forms.Label FPS_label;
		private System.Windows.Forms.FlowLayoutPanel Cmd_flowLayoutPanel;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
	}
}
