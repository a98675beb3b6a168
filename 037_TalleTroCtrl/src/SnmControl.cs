/*
 * A WinForms control that receives depth and sample frames through SetData and passes them to
 * SnmControlModel. For each frame the model writes to the open recording file, if there is one,
 * then builds a Noise and updates the depth. It then raises AppendSonogram, and the control's
 * handler adds that frame to the sonogram plot. Bindings tie the model's properties to the
 * spectrum checkbox, the curve plot and the depth and status labels. Model setters also announce
 * the computed properties that depend on them, so bound controls re-read StatusText,
 * DepthLabelText and SoundCurve. StartRecording opens a writer, and later frames are written until
 * StopRecording closes it.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using TalleTro.Ctrl.Properties;
using TalleTro.Foundation;
using Length = TalleTro.Foundation.Length;

namespace TalleTro.Ctrl
{
	/// <summary>
	/// This is the control shows depth-time sonagram, depth, time, sound(voice) curve plot and colors scale bar.
	/// </summary>
	/// <remarks>
	/// Components:
	/// 1.	Sonagram
	/// 2.	SoundCurvePlot, <see cref="SoundCurvePlot"/>
	/// 3.	ColorScaleView and its modifier, <see cref="ColorScaleView"/>, <see cref="ColorScaleEditor"/>
	/// 4.	Length unit switcher.
	/// </remarks>
	public sealed partial class SnmControl : UserControl
	{
		#region Fields

		/// <summary>
		/// Owns the recording writer and is disposed together with this control.
		/// </summary>
		private readonly SnmControlModel _model = new SnmControlModel();
		/// <summary>
		/// One instance is shared by the color scale view, the sonogram plot and the editor dialog,
		/// so edits in the dialog affect both displays.
		/// </summary>
		private readonly ColorScaleModel _colorScaleModel = ColorScaleModel.Default();

		#endregion

		public SnmControl()
		{
			InitializeComponent();

			// Set after InitializeComponent so it overrides the designer font; the depth label
			// then gets a 14-point font of the same family.
			Font = SystemFonts.MessageBoxFont;
			lblDepth.Font = new Font(Font.FontFamily, 14);

			_model.AppendSonogram += (sender, args) => _sonogramPlot.Append(args.Data);
			rbMeters.Click += delegate
			{
				_model.CurrentUnit = Length.Meter;
			};
			rbFeet.Click += delegate
			{
				_model.CurrentUnit = Length.Feet;
			};
			// The history count moves by the raw wheel delta and is clamped to 10..200. With 120
			// per notch, one notch up from 100 gives 220, stored as 200; one notch down from 100
			// gives -20, stored as 10.
			_sonogramPlot.MouseWheel += delegate(object sender, MouseEventArgs args)
			{
				int count = _sonogramPlot.HistoryCount;
				count += args.Delta;

				if (count < 10)
				{
					_sonogramPlot.HistoryCount = 10;
				}
				else if (count > 200)
				{
					_sonogramPlot.HistoryCount = 200;
				}
				else
				{
					_sonogramPlot.HistoryCount = count;
				}
			};

			InitilizeColorScale();
			UpdateTime();

			// Disposing the control disposes the model, which closes any writer still open.
			Disposed += delegate { _model?.Dispose(); };

			// The property name strings must match the names the model passes to
			// OnPropertyChanged, or the bound controls never refresh.
			Binding.TwoWay(cbSpectrum, "Checked", _model, "DisplaySpectrum");
			Binding.OneWay(soundCurvePlot, "Data", _model, "SoundCurve");
			Binding.OneWay(lblDepth, "Text", _model, "DepthLabelText");
			Binding.OneWay(lblStatus, "Text", _model, "StatusText");
		}

		private void InitilizeColorScale()
		{
			colorScaleView1.Model = _colorScaleModel;
			_sonogramPlot.ColorScale = _colorScaleModel;
		}

		public void SetData(int depthCm, short[] values)
		{
			_model.SetData(depthCm, values);
		}

		public void StartRecording(string filename)
		{
			_model.StartRecording(filename);
		}

		public void StopRecording()
		{
			_model.StopRecording();
		}

		/// <summary>
		/// Tag works as a flip flag: null turns the label ControlText and sets Tag, non-null turns
		/// it red and clears Tag. At the designer's 500 ms interval the colour alternates every
		/// half second while the timer runs.
		/// </summary>
		private void animationTimer_Tick(object sender, EventArgs e)
		{
			lblStatus.ForeColor = animationTimer.Tag == null ? Color.FromKnownColor(KnownColor.ControlText) : Color.Red;
			animationTimer.Tag = animationTimer.Tag == null ? new object() : null;
		}

		private void clockTimer_Tick(object sender, EventArgs e)
		{
			UpdateTime();
		}

		/// <summary>
		/// The "G" pattern gives the current culture's short date plus long time; this runs once at
		/// construction and then on every clockTimer tick.
		/// </summary>
		private void UpdateTime()
		{
			lblTime.Text = DateTime.Now.ToString("G");
		}

		private void btnEditColorScale_Click(object sender, EventArgs e)
		{
			// The editor edits the shared model instance directly and is shown modally.
			ColorScaleEditor editor = new ColorScaleEditor(_colorScaleModel);
			editor.ShowDialog();
		}
	}

	/// <summary>
	/// Bindable state behind SnmControl; each setter notifies its own name and the computed
	/// property built from it.
	/// </summary>
	internal sealed class SnmControlModel : System.ComponentModel.INotifyPropertyChanged, IDisposable
	{
		#region Fields

		private bool _statusTextVisible;
		private Length _currentDepth;
		private Length _currentUnit = Length.Meter;
		private int _writedCount;
		private string _fileName;
		private bool _displaySpectrum;
		/// <summary>
		/// Latest frame; the setter compares it by reference, not by content.
		/// </summary>
		private Noise _currentNoise;

		/// <summary>
		/// Start point for the elapsed time shown in StatusText.
		/// </summary>
		private DateTime _recordStartTime;

		//文件写入
		private SnmDataWriter _writer;
		private bool _disposed;

		#endregion Fields

		/// <summary>
		///     开始记录
		/// </summary>
		/// <param name="filename">文件名</param>
		public void StartRecording(string filename)
		{
			// If the writer constructor throws IOException, _writer is not assigned, the status
			// stays hidden and a message box names the file; other exception types propagate to
			// the caller.
			try
			{
				_writer = new SnmDataWriter(filename);
				StatusTextVisible = true;
				_recordStartTime = DateTime.Now;
				WritedCount = 0;
				FileName = filename;
			}
			catch (System.IO.IOException)
			{
				StatusTextVisible = false;
				WritedCount = 0;
				MessageBox.Show(string.Format(Strings.FileError, filename), Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		///     停止记录
		/// </summary>
		public void StopRecording()
		{
			// Hiding the status first clears the bound status label before the writer is closed.
			StatusTextVisible = false;
			_writer.Close();
			_writer = null;
		}

		#region Properties

		public bool StatusTextVisible
		{
			get { return _statusTextVisible; }
			private set
			{
				// The equality guard keeps bound controls from re-reading when nothing changed.
				if (_statusTextVisible == value)
				{
					return;
				}

				_statusTextVisible = value;
				OnPropertyChanged("StatusText");
				OnPropertyChanged("StatusTextVisible");
			}
		}

		public Length CurrentDepth
		{
			get { return _currentDepth; }
			set
			{
				// There is no equality guard, so every SetData refreshes the depth label even when
				// the depth is the same.
				_currentDepth = value;
				OnPropertyChanged("DepthLabelText");
				OnPropertyChanged("CurrentDepth");
			}
		}

		public Length CurrentUnit
		{
			get { return _currentUnit; }
			set
			{
				_currentUnit = value;
				OnPropertyChanged("DepthLabelText");
				OnPropertyChanged("CurrentUnit");
			}
		}

		public int WritedCount
		{
			get { return _writedCount; }
			set
			{
				if (_writedCount == value)
				{
					return;
				}

				_writedCount = value;
				OnPropertyChanged("StatusText");
				OnPropertyChanged("WritedCount");
			}
		}

		public string FileName
		{
			get { return _fileName; }
			set
			{
				if (string.Equals(_fileName, value))
				{
					return;
				}

				_fileName = value;
				OnPropertyChanged("StatusText");
				OnPropertyChanged("FileName");
			}
		}

		public bool DisplaySpectrum
		{
			get { return _displaySpectrum; }
			set
			{
				if (_displaySpectrum == value)
				{
					return;
				}

				_displaySpectrum = value;
				OnPropertyChanged("SoundCurve");
				OnPropertyChanged("DisplaySpectrum");
			}
		}

		public Noise CurrentNoise
		{
			get { return _currentNoise; }
			set
			{
				// SetData builds a new Noise on every call, so this reference check never skips in
				// that path.
				if ((object) _currentNoise == (object) value)
				{
					return;
				}

				_currentNoise = value;
				OnPropertyChanged("SoundCurve");
				OnPropertyChanged("CurrentNoise");
			}
		}

		#endregion

		#region Computed Properties

		/// <summary>
		/// Gives the spectrum values or the raw samples as doubles, depending on DisplaySpectrum;
		/// with no frame yet it returns an empty array. Each read builds a new array.
		/// </summary>
		public double[] SoundCurve
		{
			get
			{
				if (CurrentNoise != null)
				{
					return DisplaySpectrum
						? (from x in CurrentNoise.Spectrum select x).ToArray()
						: (from x in CurrentNoise select (double) x).ToArray();
				}
				return new double[0];
			}
		}

		public string DepthLabelText
		{
			get
			{
				// The depth is converted to the chosen unit; any unit other than Length.Feet gets
				// the meter suffix.
				return string.Format(Strings.DepthLabel, CurrentDepth.ConvertTo(CurrentUnit),
					CurrentUnit.Equals(Length.Feet) ? Strings.Feet : Strings.Meter);
			}
		}

		public string StatusText
		{
			get
			{
				if (StatusTextVisible)
				{
					// Hours come from TotalHours, so long runs keep counting: 25 h 3 min 7 s shows
					// as "25:03:07". The text is re-evaluated only when a StatusText notification
					// fires, such as the per-frame WritedCount change.
					TimeSpan timeSpan = DateTime.Now - _recordStartTime;
					return string.Format(
						Strings.Recording, System.IO.Path.GetFileName(FileName), WritedCount,
						string.Format("{0:D2}:{1:D2}:{2:D2}",
							(int) timeSpan.TotalHours, timeSpan.Minutes, timeSpan.Seconds));
				}
				return string.Empty;
			}
		}

		#endregion

		#region Events

		/// <summary>在更改属性值时发生。</summary>
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		#endregion

		/// <summary>
		///     作处理资源释放。
		/// </summary>
		public void Dispose()
		{
			// Repeat calls do nothing; the writer is closed and then disposed.
			if (_disposed)
			{
				return;
			}

			_writer?.Close();

			_writer?.Dispose();

			_disposed = true;
		}

		public event EventHandler<AppendSonogramEventArgs> AppendSonogram;

		public void SetData(int depthCm, short[] values)
		{
			// The frame is written before the display state changes. The Noise is built from the
			// raw values with the fixed arguments shown, and the event arguments reject a null
			// Noise.
			WriteToFile(depthCm, values);

			CurrentNoise = Noise.BuildFrom(65535, 30000*Frequency.Hertz, values);
			CurrentDepth = depthCm*Length.Cm;

			AppendSonogram?.Invoke(this, new AppendSonogramEventArgs(CurrentNoise));
		}

		public void WriteToFile(int depthCm, short[] values)
		{
			// Does nothing when not recording; each written frame raises WritedCount by one, which
			// refreshes StatusText.
			if (_writer != null)
			{
				_writer.Write(depthCm, values);
				WritedCount++;
			}
		}

		public void OnPropertyChanged(string propertyName)
		{
			// Copying the handler means that unsubscribing between the check and the call cannot
			// cause a null invocation.
			System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
			handler?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		}
	}

	internal class AppendSonogramEventArgs : EventArgs
	{
		public AppendSonogramEventArgs(Noise data)
		{
			// A null frame throws here, so AppendSonogram handlers always receive a Noise.
			if (data == null)
			{
				throw new ArgumentNullException();
			}
			Data = data;
		}

		public Noise Data { get; set; }
	}

	/// <summary>
	///     声音信号显示控件。
	/// </summary>
	internal class SoundCurvePlot : Control, System.ComponentModel.INotifyPropertyChanged
	{
		#region Fields

		private bool _smoothing;

		private Color _curveStrokeColor = Color.Red;

		private Color _axesStrokeColor = Color.DarkBlue;

		private bool _autoScale = true;

		private string _unit;
		private bool _displaySpectrum;

		private double[] _data;

		#endregion Fields

		#region Constructors

		/// <summary>
		///     用默认属性初始化。
		/// </summary>
		public SoundCurvePlot()
		{
			// Double buffering with all painting in WM_PAINT draws each frame off-screen before it
			// is shown.
			SetStyle(ControlStyles.DoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
		}

		#endregion Constructors

		#region Properties

		public bool Smoothing
		{
			get { return _smoothing; }
			set
			{
				if (_smoothing == value)
				{
					return;
				}

				_smoothing = value;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Smoothing"));
			}
		}

		public Color CurveStrokeColor
		{
			get { return _curveStrokeColor; }
			set
			{
				if (_curveStrokeColor == value)
				{
					return;
				}

				_curveStrokeColor = value;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("CurveStrokeColor"));
			}
		}

		public Color AxesStrokeColor
		{
			get { return _axesStrokeColor; }
			set
			{
				if (_axesStrokeColor == value)
				{
					return;
				}

				_axesStrokeColor = value;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AxesStrokeColor"));
			}
		}

		public string Unit
		{
			get { return _unit; }
			set
			{
				if (string.Equals(_unit, value))
				{
					return;
				}

				_unit = value;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Unit"));
			}
		}

		public bool AutoScale
		{
			get { return _autoScale; }
			set
			{
				if (_autoScale == value)
				{
					return;
				}

				_autoScale = value;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AutoScale"));
			}
		}

		public bool DisplaySpectrum
		{
			get { return _displaySpectrum; }
			set
			{
				if (_displaySpectrum == value)
				{
					return;
				}

				_displaySpectrum = value;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("DisplaySpectrum"));
			}
		}

		public double[] Data
		{
			get { return _data; }
			set
			{
				_data = value;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Data"));
			}
		}

		#endregion Properties

		#region Event Handlers

		protected override void OnResize(EventArgs e)
		{
			// Repaints the whole control so the curve is rescaled to the new size.
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			Graphics g = pe.Graphics;
			g.Clear(BackColor);

			// The vertical edges are solid; the horizontal lines are dotted at the top, quarter,
			// half, three-quarter and bottom heights.
			Pen axesPen = new Pen(AxesStrokeColor);
			g.DrawLine(axesPen, 0, 0, 0, Height);
			g.DrawLine(axesPen, Width - 1, 0, Width - 1, Height);
			axesPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
			g.DrawLine(axesPen, 0, 0, Width - 1, 0);
			g.DrawLine(axesPen, 0, Height / 2, Width - 1, Height / 2);
			g.DrawLine(axesPen, 0, Height / 4, Width, Height / 4);
			g.DrawLine(axesPen, 0, (int) (Height * 0.75f), Width, (int) (Height * 0.75f));
			g.DrawLine(axesPen, 0, Height - 1, Width - 1, Height - 1);

			// With fewer than two values only the grid is drawn.
			if (Data == null || Data.Length <= 1)
			{
				return;
			}

			double max = Data.Max();
			// Negative infinity is left out of the minimum so it does not set the bottom of the
			// scale.
			double min = Data.Where(x => x != double.NegativeInfinity).Min();

			Pen pen = new Pen(CurveStrokeColor);

			if (Data.Length > 1)
			{
				g.SmoothingMode = Smoothing
					? System.Drawing.Drawing2D.SmoothingMode.AntiAlias
					: System.Drawing.Drawing2D.SmoothingMode.None;
				// Values map from min..max onto the height, bottom up. With Width 200 and 100
				// values, rateX is 2; with Height 101, min -10 and max 10, rateY is 5.05 and the
				// value 0 goes to y = 100 - 50 = 50. If max equals min, rateY is 0 and the curve
				// lies on the bottom edge.
				double rateX = (double) Width / Data.Length;
				double rateY = max > min ? Height / (max - min) : 0;
				double yz = min;
				PointF[] points = new PointF[Data.Length];
				for (int i = 0; i < Data.Length; i++)
				{
					points[i] = new Point((int) (i * rateX), Height - 1 - (int) ((Data[i] - yz) * rateY));
				}
				g.DrawLines(pen, points);
			}

			// The format rounds to a whole number with an explicit sign, for example 12.6 becomes
			// "+13", and prints zero as "0".
			string bottom = string.Format("{0:+#;-#;0} {1}", min, Unit);
			string top = string.Format("{0:+#;-#;0} {1}", max, Unit);

			// The max and min labels appear at both the left and right edges.
			g.DrawText(top, Font, new SolidBrush(ForeColor), 0, 0, ContentAlignment.TopLeft);
			g.DrawText(bottom, Font, new SolidBrush(ForeColor), 0, Height, ContentAlignment.BottomLeft);

			g.DrawText(top, Font, new SolidBrush(ForeColor), Width, 0, ContentAlignment.TopRight);
			g.DrawText(bottom, Font, new SolidBrush(ForeColor), Width, Height, ContentAlignment.BottomRight);
		}

		#endregion Event Handlers

		#region Events

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Every property change, including Data set through binding, also repaints the control.
		/// </summary>
		protected virtual void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
		{
			PropertyChanged?.Invoke(this, e);
			Invalidate();
		}

		#endregion
	}
}
