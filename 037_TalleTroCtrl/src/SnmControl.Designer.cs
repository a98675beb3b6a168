namespace TalleTro.Ctrl
{
	partial class SnmControl
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SnmControl));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.cbSpectrum = new System.Windows.Forms.CheckBox();
			this.soundCurvePlot = new TalleTro.Ctrl.SoundCurvePlot();
			this.lblStatus = new System.Windows.Forms.Label();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.btnEditColorScale = new System.Windows.Forms.Button();
			this.colorScaleView1 = new ColorScaleView();
			this._sonogramPlot = new SonogramPlot();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.animationTimer = new System.Windows.Forms.Timer(this.components);
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.lblTime = new System.Windows.Forms.Label();
			this.clockTimer = new System.Windows.Forms.Timer(this.components);
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.rbFeet = new System.Windows.Forms.RadioButton();
			this.rbMeters = new System.Windows.Forms.RadioButton();
			this.lblDepth = new System.Windows.Forms.Label();
			this.groupBox6 = new System.Windows.Forms.GroupBox();
			this.groupBox1.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.groupBox5.SuspendLayout();
			this.groupBox6.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.cbSpectrum);
			this.groupBox1.Controls.Add(this.soundCurvePlot);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// cbSpectrum
			// 
			resources.ApplyResources(this.cbSpectrum, "cbSpectrum");
			this.cbSpectrum.Image = global::TalleTro.Ctrl.Properties.Resources.fft;
			this.cbSpectrum.Name = "cbSpectrum";
			this.cbSpectrum.Tag = "";
			this.cbSpectrum.UseVisualStyleBackColor = true;
			// 
			// soundCurvePlot
			// 
			resources.ApplyResources(this.soundCurvePlot, "soundCurvePlot");
			this.soundCurvePlot.AutoScale = true;
			this.soundCurvePlot.AxesStrokeColor = System.Drawing.Color.DarkBlue;
			this.soundCurvePlot.CurveStrokeColor = System.Drawing.Color.Red;
			this.soundCurvePlot.Data = null;
			this.soundCurvePlot.DisplaySpectrum = false;
			this.soundCurvePlot.Name = "soundCurvePlot";
			this.soundCurvePlot.Smoothing = false;
			this.soundCurvePlot.Unit = null;
			// 
			// lblStatus
			// 
			resources.ApplyResources(this.lblStatus, "lblStatus");
			this.lblStatus.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblStatus.Name = "lblStatus";
			// 
			// groupBox3
			// 
			resources.ApplyResources(this.groupBox3, "groupBox3");
			this.groupBox3.Controls.Add(this.btnEditColorScale);
			this.groupBox3.Controls.Add(this.colorScaleView1);
			this.groupBox3.Controls.Add(this._sonogramPlot);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.TabStop = false;
			// 
			// btnEditColorScale
			// 
			resources.ApplyResources(this.btnEditColorScale, "btnEditColorScale");
			this.btnEditColorScale.Image = global::TalleTro.Ctrl.Properties.Resources.bullet_wrench;
			this.btnEditColorScale.Name = "btnEditColorScale";
			this.btnEditColorScale.UseVisualStyleBackColor = true;
			this.btnEditColorScale.Click += new System.EventHandler(this.btnEditColorScale_Click);
			// 
			// colorScaleView1
			// 
			resources.ApplyResources(this.colorScaleView1, "colorScaleView1");
			this.colorScaleView1.MarkerSize = 10;
			this.colorScaleView1.Name = "colorScaleView1";
			this.colorScaleView1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// _sonogramPlot
			// 
			resources.ApplyResources(this._sonogramPlot, "_sonogramPlot");
			this._sonogramPlot.HistoryCount = 100;
			this._sonogramPlot.Name = "_sonogramPlot";
			this._sonogramPlot.Samples = 512;
			// 
			// saveFileDialog
			// 
			resources.ApplyResources(this.saveFileDialog, "saveFileDialog");
			// 
			// animationTimer
			// 
			this.animationTimer.Interval = 500;
			this.animationTimer.Tick += new System.EventHandler(this.animationTimer_Tick);
			// 
			// groupBox4
			// 
			resources.ApplyResources(this.groupBox4, "groupBox4");
			this.groupBox4.Controls.Add(this.lblTime);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.TabStop = false;
			// 
			// lblTime
			// 
			resources.ApplyResources(this.lblTime, "lblTime");
			this.lblTime.Name = "lblTime";
			// 
			// clockTimer
			// 
			this.clockTimer.Enabled = true;
			this.clockTimer.Interval = 1000;
			this.clockTimer.Tick += new System.EventHandler(this.clockTimer_Tick);
			// 
			// groupBox5
			// 
			resources.ApplyResources(this.groupBox5, "groupBox5");
			this.groupBox5.Controls.Add(this.rbFeet);
			this.groupBox5.Controls.Add(this.rbMeters);
			this.groupBox5.Controls.Add(this.lblDepth);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.TabStop = false;
			// 
			// rbFeet
			// 
			resources.ApplyResources(this.rbFeet, "rbFeet");
			this.rbFeet.Name = "rbFeet";
			this.rbFeet.TabStop = true;
			this.rbFeet.UseVisualStyleBackColor = true;
			// 
			// rbMeters
			// 
			resources.ApplyResources(this.rbMeters, "rbMeters");
			this.rbMeters.Name = "rbMeters";
			this.rbMeters.TabStop = true;
			this.rbMeters.UseVisualStyleBackColor = true;
			// 
			// lblDepth
			// 
			resources.ApplyResources(this.lblDepth, "lblDepth");
			this.lblDepth.Name = "lblDepth";
			// 
			// groupBox6
			// 
			resources.ApplyResources(this.groupBox6, "groupBox6");
			this.groupBox6.Controls.Add(this.lblStatus);
			this.groupBox6.Name = "groupBox6";
			this.groupBox6.TabStop = false;
			// 
			// SnmControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBox6);
			this.Controls.Add(this.groupBox5);
			this.Controls.Add(this.groupBox4);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox1);
			this.Name = "SnmControl";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox4.ResumeLayout(false);
			this.groupBox5.ResumeLayout(false);
			this.groupBox5.PerformLayout();
			this.groupBox6.ResumeLayout(false);
			this.groupBox6.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion

		private TalleTro.Ctrl.SoundCurvePlot soundCurvePlot;
		private SonogramPlot _sonogramPlot;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.Timer animationTimer;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.Label lblTime;
		private System.Windows.Forms.Timer clockTimer;
		private ColorScaleView colorScaleView1;
		private System.Windows.Forms.Button btnEditColorScale;
		private System.Windows.Forms.CheckBox cbSpectrum;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.RadioButton rbFeet;
		private System.Windows.Forms.RadioButton rbMeters;
		private System.Windows.Forms.Label lblDepth;
		private System.Windows.Forms.GroupBox groupBox6;
	}
}
