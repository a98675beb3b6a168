namespace Brideno
{
	partial class ProgressIndicatorDlg
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Windows Form Designer generated code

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

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgressIndicatorDlg));
			this.ProgressBar = new System.Windows.Forms.ProgressBar();
			this.Label = new System.Windows.Forms.Label();
			this.Cancel_button = new System.Windows.Forms.Button();
			this.AutoFillTimer = new System.Windows.Forms.Timer(this.components);
			this.Info_label = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// ProgressBar
			// 
			resources.ApplyResources(this.ProgressBar, "ProgressBar");
			this.ProgressBar.Name = "ProgressBar";
			this.ProgressBar.Step = 1;
			// 
			// Label
			// 
			resources.ApplyResources(this.Label, "Label");
			this.Label.Name = "Label";
			this.Label.Click += new System.EventHandler(this.Label_Click);
			// 
			// Cancel_button
			// 
			resources.ApplyResources(this.Cancel_button, "Cancel_button");
			this.Cancel_button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Cancel_button.Name = "Cancel_button";
			this.Cancel_button.TabStop = false;
			this.Cancel_button.UseVisualStyleBackColor = true;
			this.Cancel_button.Click += new System.EventHandler(this.Cancel_button_Click);
			// 
			// AutoFillTimer
			// 
			this.AutoFillTimer.Tick += new System.EventHandler(this.AutoFillTimer_Tick);
			// 
			// Info_label
			// 
			resources.ApplyResources(this.Info_label, "Info_label");
			this.Info_label.Name = "Info_label";
			// 
			// ProgressIndicatorDlg
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.Cancel_button;
			this.ControlBox = false;
			this.Controls.Add(this.Info_label);
			this.Controls.Add(this.Cancel_button);
			this.Controls.Add(this.Label);
			this.Controls.Add(this.ProgressBar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "ProgressIndicatorDlg";
			this.Opacity = 0.9;
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.TopMost = true;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProgressIndicatorDlg_FormClosing);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Label Label;
		private System.Windows.Forms.Timer AutoFillTimer;
		public System.Windows.Forms.Button Cancel_button;
		public System.Windows.Forms.ProgressBar ProgressBar;
		private System.Windows.Forms.Label Info_label;

	}
}
