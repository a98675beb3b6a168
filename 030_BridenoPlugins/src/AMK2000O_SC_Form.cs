/*
 * Plots incoming acquisition arrays as a signal curve beside a horizontal threshold line, and
 * passes gain and threshold edits on to the connected registrator. The constructor sets up the
 * graph with fixed axes, sends a start command when a VulcanRegistrator is connected, and then
 * starts a background worker. SetData stores the newest RegistredData and raises a flag. The
 * worker loop sends each array of the expected length to the UI thread about every 100 ms, which
 * turns its samples into graph points. Closing the form cancels the worker and sends a second
 * command.
 */
namespace Brideno.Plugins
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Forms;
    using Brideno;
    using ZedGraph;

    public class AMK2000O_SC_Form : Form
    {
		private LineItem signalCurve;
		private PointPairList signalPoints;
		private LineItem porogCurve;
		private PointPairList porogPoints;
		/// <summary>
		/// Only arrays of exactly this length are drawn. The constructor sets it to 1024.
		/// </summary>
		private int pointsCount;
		/// <summary>
		/// Set by SetData and cleared by the worker at the start of each pass, so that new data
		/// interrupts the current sweep.
		/// </summary>
		private bool dataChanged;
		private RegistredData registredData;
		private IContainer components;
		protected ZedGraphCursorControl GraphControl;
		protected System.Windows.Forms.Label label1;
		protected NumericUpDown McsPePoint_numericUpDown;
		public GainPorogSetControl GainPorogControl;
		private BackgroundWorker worker;

		private GraphPane Pane
		{
			get
			{
				return this.GraphControl.GraphPane;
			}
		}

		/// <summary>
		/// Divisor that maps raw samples onto the ±5 axis. For example, a sample of 4096 becomes
		/// 4096 / 8192 × 5 = 2.5.
		/// </summary>
		protected virtual double AcpConst
		{
			get
			{
				return 8192.0;
			}
		}

		public AMK2000O_SC_Form()
		{
			jqf9C4uwty1npQ2wttN.rLb46Nu87TrXedVwKyt.aCjOhQvz3achN();
			this.pointsCount = 1024;
			this.InitializeComponent();
			this.Pane.Title.IsVisible = false;
			this.signalPoints = new PointPairList();
			this.signalCurve = this.Pane.AddCurve(GetString(34344), this.signalPoints, Color.Blue, SymbolType.Default);
			this.porogPoints = new PointPairList();
			this.porogCurve = this.Pane.AddCurve(GetString(34368), this.porogPoints, Color.Red, SymbolType.Default);
			this.Pane.XAxis.Scale.MaxAuto = false;
			this.Pane.XAxis.Scale.MinAuto = false;
			this.Pane.YAxis.Scale.MaxAuto = false;
			this.Pane.YAxis.Scale.MinAuto = false;
			this.Pane.YAxis.Scale.Max = 5.0;
			this.Pane.YAxis.Scale.Min = -5.0;
			// The X range is microseconds per point times the point count, which is 2 × 1024 =
			// 2048 with the default value.
			this.Pane.XAxis.Scale.Max = (double) this.McsPePoint_numericUpDown.Value * this.pointsCount;
			this.Pane.XAxis.Scale.Min = 0.0;
			this.Pane.IsFontsScaled = false;
			this.Pane.XAxis.Title.Text = GetString(34382);
			this.Pane.YAxis.Title.Text = GetString(34392);
			string command = GetString(34398);
			// The track bars are loaded from the device only when the current registrator is a
			// connected VulcanRegistrator.
			if (Registrator.CurrentConnected && Registrator.Current is VulcanRegistrator vulcanRegistrator)
			{
				vulcanRegistrator.PerformComand(new RegCommand(GetString(34436) + command), null);
				this.GainPorogControl.SetTracksVisibility(vulcanRegistrator.CurrentConfig);
				this.GainPorogControl.SetTrackBars((float[]) vulcanRegistrator.CurrentGain, (float[]) vulcanRegistrator.CurrentPorog);
			}

			// Started last, so that the curves exist before the first progress report arrives.
			this.worker.RunWorkerAsync();
		}

		public void SetData(RegistredData rd)
		{
			if (this.IsDisposed)
			{
				return;
			}

			// An empty data set is ignored and the previous data stays on screen.
			if (rd.AcData.Count <= 0)
			{
				return;
			}

			this.registredData = rd;
			this.dataChanged = true;
		}

		private void AMK2000O_SC_Form_FormClosing(object sender, FormClosingEventArgs e)
		{
			this.worker.CancelAsync();
			string command = GetString(34456);
			if (Registrator.CurrentConnected && Registrator.Current is VulcanRegistrator)
			{
				((Registrator) Registrator.Current).PerformComand(new RegCommand(GetString(34436) + command), null);
			}
		}

		private void AMK2000O_SC_Form_Load(object sender, EventArgs e)
		{
		}

		private void GainPorogControl_PorogGainChanged(object sender, PorogGainChangedEventArgs e)
		{
			if (this.IsDisposed)
			{
				return;
			}

			if (e.Type == PorogGainChangedType.Porog)
			{
				string str = GetString(34486);
				// Num maps to a channel and a side. Num 1 and 2 are channel 1, and Num 3 is
				// channel 2. Odd Num keeps the value, while even Num flips its sign for display,
				// so Num 2 with value 3 draws a line at −3.
				int channelNumber = (e.Num + 1) / 2;
				str = str + channelNumber.ToString();
				double value = e.Value;
				if ((e.Num % 2) != 0)
				{
					str = str + GetString(34508);
				}
				else
				{
					value = -value;
					str = str + GetString(34502);
				}

				this.porogPoints.Clear();
				this.porogPoints.Add(0.0, value);
				this.porogPoints.Add((int) this.McsPePoint_numericUpDown.Value * 1024, value);
				this.porogCurve.Label.Text = str;
				this.GraphControl.AxisChange();
				this.GraphControl.Invalidate();
			}

			if (!Registrator.CurrentConnected)
			{
				return;
			}

			RegCommand cmd;
			if (e.Type == PorogGainChangedType.Gain)
			{
				// The registrator gets the value before any sign flip made for display.
				cmd = new RegCommand(RegCommandType.SetGain, new decimal[] { e.Num, (decimal) e.Value });
			}
			else
			{
				cmd = new RegCommand(RegCommandType.SetPorog, new decimal[] { e.Num, (decimal) e.Value });
			}

			Registrator.Current.PerformComand(cmd, null);
		}

		private void Worker_DoWork(object sender, DoWorkEventArgs e)
		{
			while (true)
			{
				if (this.IsDisposed)
				{
					return;
				}

				if (this.worker.CancellationPending)
				{
					return;
				}

				Thread.Sleep(10);
				// Cleared before the pass, so a SetData call during the sweep sets it again and
				// ends the foreach early.
				this.dataChanged = false;
				if (this.registredData == null)
				{
					continue;
				}

				foreach (ushort[] numArray in this.registredData.AcData.Values)
				{
					if (numArray.Length != this.pointsCount)
					{
						continue;
					}

					if (this.dataChanged)
					{
						break;
					}

					// BackgroundWorker raises ProgressChanged on the thread that started it. The
					// 100 ms pause sets the pace of the sweep.
					this.worker.ReportProgress(0, numArray);
					Thread.Sleep(100);
					if (this.IsDisposed)
					{
						return;
					}

					if (this.worker.CancellationPending)
					{
						return;
					}
				}
			}
		}

		private void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			if (this.IsDisposed)
			{
				return;
			}

			int mcsPerPoint = (int) this.McsPePoint_numericUpDown.Value;
			if (!(e.UserState is ushort[]))
			{
				return;
			}

			ushort[] numArray = e.UserState as ushort[];
			this.signalPoints.Clear();
			for (int index = 0; index < this.pointsCount; index++)
			{
				double x = (double) index * mcsPerPoint;
				// The cast to short reads values above 32767 as negative, so 65535 becomes −1 and
				// is drawn at about −0.0006.
				double y = (short) numArray[index] / this.AcpConst * 5.0;
				this.signalPoints.Add(x, y);
			}

			this.GraphControl.UpdateCurves();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager manager = new ComponentResourceManager(typeof(AMK2000O_SC_Form));
			this.label1 = new System.Windows.Forms.Label();
			this.McsPePoint_numericUpDown = new NumericUpDown();
			this.GraphControl = new ZedGraphCursorControl();
			this.GainPorogControl = new GainPorogSetControl();
			this.worker = new BackgroundWorker();
			((ISupportInitialize) this.McsPePoint_numericUpDown).BeginInit();
			this.SuspendLayout();
			this.label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.label1.AutoSize = true;
			this.label1.ImeMode = ImeMode.NoControl;
			this.label1.Location = new Point(716, 239);
			this.label1.Name = GetString(1418);
			this.label1.Size = new Size(72, 13);
			this.label1.TabIndex = 7;
			this.label1.Text = GetString(34514);
			this.McsPePoint_numericUpDown.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.McsPePoint_numericUpDown.Enabled = false;
			this.McsPePoint_numericUpDown.Location = new Point(719, 259);
			this.McsPePoint_numericUpDown.Maximum = new decimal(new int[] { 20, 0, 0, 0 });
			this.McsPePoint_numericUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.McsPePoint_numericUpDown.Name = GetString(34542);
			this.McsPePoint_numericUpDown.Size = new Size(62, 20);
			this.McsPePoint_numericUpDown.TabIndex = 6;
			this.McsPePoint_numericUpDown.Value = new decimal(new int[] { 2, 0, 0, 0 });
			this.GraphControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.GraphControl.CurrentCursor = null;
			this.GraphControl.CursorEnabled = false;
			this.GraphControl.CursorModiferKeys = Keys.None;
			this.GraphControl.CursorRemoveOnDBClick = true;
			this.GraphControl.EditModifierKeys = Keys.None;
			this.GraphControl.IsEnableHWhellZoom = false;
			this.GraphControl.IsEnableVWhellZoom = true;
			this.GraphControl.Location = new Point(12, 12);
			this.GraphControl.Name = GetString(5970);
			this.GraphControl.NextSelectionEveryTime = false;
			this.GraphControl.ScrollMaxX = 0.0;
			this.GraphControl.ScrollMaxY = 0.0;
			this.GraphControl.ScrollMaxY2 = 0.0;
			this.GraphControl.ScrollMinX = 0.0;
			this.GraphControl.ScrollMinY = 0.0;
			this.GraphControl.ScrollMinY2 = 0.0;
			this.GraphControl.SelectionIndex = -1;
			this.GraphControl.Size = new Size(698, 487);
			this.GraphControl.TabIndex = 1;
			this.GainPorogControl.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.GainPorogControl.Location = new Point(716, 12);
			this.GainPorogControl.Name = GetString(34594);
			this.GainPorogControl.Size = new Size(428, 224);
			this.GainPorogControl.TabIndex = 8;
			this.GainPorogControl.PorogGainChanged += new EventHandler<PorogGainChangedEventArgs>(this.GainPorogControl_PorogGainChanged);
			this.worker.WorkerReportsProgress = true;
			this.worker.WorkerSupportsCancellation = true;
			this.worker.DoWork += new DoWorkEventHandler(this.Worker_DoWork);
			this.worker.ProgressChanged += new ProgressChangedEventHandler(this.Worker_ProgressChanged);
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(1141, 511);
			this.Controls.Add(this.GainPorogControl);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.McsPePoint_numericUpDown);
			this.Controls.Add(this.GraphControl);
			this.Icon = (Icon) manager.GetObject(GetString(3352));
			this.Name = GetString(34630);
			this.Text = GetString(34666);
			this.Load += new EventHandler(this.AMK2000O_SC_Form_Load);
			this.FormClosing += new FormClosingEventHandler(this.AMK2000O_SC_Form_FormClosing);
			((ISupportInitialize) this.McsPePoint_numericUpDown).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private static string GetString(int id)
		{
			return HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(id);
		}
    }
}
