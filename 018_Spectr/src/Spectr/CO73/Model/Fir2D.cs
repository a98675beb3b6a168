/*
 * A two-dimensional FIR filter for row-by-column data. Property setters rebuild the coefficient
 * matrix from a preset and a separable weight window, and Modify convolves the first source
 * iterator with that matrix. Every setter except Ratio and Name goes through OnFirChanged, which
 * also rebuilds the Curves, one per coefficient row. Modify queues one thread-pool work item per
 * row and returns the destination at once. Each DoRow then fills its row through DoFilter and
 * reports through the callback, so the result is complete only after the callback has fired for
 * every row.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using ZedGraph;

namespace Spectr.CO73.Model
{
	public class Fir2D : IModifier
	{
		private double ThreadsX0;
		private double ThreadsY0;

		/// <summary>
		/// Multiplies every output sample after the weighted sum; the default of 1 leaves sums
		/// unchanged.
		/// </summary>
		public double Ratio { get; set; } = 1;

		private int _widthX = 3;
		private int _widthY = 3;
		private FirType _firPreset = FirType.Плоский;
		private WeightWindow _firWindow = WeightWindow.Прямоугольное;

		/// <summary>
		/// The constructor's OnFirChanged call replaces this with a flat matrix built from the
		/// default widths, 3 by 3.
		/// </summary>
		private double[][] _firCoeffs = GetFlatFirPreset(7, 1);

		/// <summary>
		/// The last matrix given through FirCoeffs. The user preset is rebuilt from this on each
		/// change, so resizing pads or crops this source rather than the already windowed
		/// coefficients.
		/// </summary>
		private double[][] _userCoeffs;

		private double _firSigmaX = 1;
		private double _firSigmaY = 1;

		public bool Busy { get; private set; } = false;

		/// <summary>
		/// OnFirChanged must run here so that the coefficients, xs and Curves match the current
		/// widths before Modify or Curves is used.
		/// </summary>
		public Fir2D(string name="Fir0")
		{
			Name= name;

			OnFirChanged();
		}

		public int WidthX
		{
			get => _widthX;
			set
			{
				_widthX = value;
				OnFirChanged();
			}
		}

		public int WidthY
		{
			get => _widthY;
			set
			{
				_widthY = value;
				OnFirChanged();
			}
		}


		public int PresetsCount => 3;


		public double[][] FirCoeffs
		{
			get => _firCoeffs;
			set
			{
				_firCoeffs = value;
				// Y width comes from the row count and X width from the first row's length; an
				// empty matrix gives 0 by 0. Setting FirPreset then runs OnFirChanged, which
				// windows a copy, so the caller's array is never multiplied.
				_widthY = value.Length;
				_widthX = value.Length > 0 ? value[0].Length : 0;
				_userCoeffs = value;
				FirPreset = FirType.Пользовательский;
			}
		}

		public double FirSigmaX
		{
			get => _firSigmaX;
			set
			{
				_firSigmaX = value;
				OnFirChanged();
			}
		}

		public double FirSigmaY
		{
			get => _firSigmaY;
			set
			{
				_firSigmaY = value;
				OnFirChanged();
			}
		}

		public FirType FirPreset
		{
			get => _firPreset;
			set
			{
				_firPreset = value;
				OnFirChanged();
			}
		}

		public WeightWindow FirWindow
		{
			get => _firWindow;
			set
			{
				_firWindow = value;
				OnFirChanged();
			}
		}

		/// <summary>
		/// Rebuilds the coefficients from the preset, then multiplies them by separable window
		/// weights. For a user-defined preset the window multiplies a copy of the given matrix,
		/// fitted to the current widths.
		/// </summary>
		protected virtual void OnFirChanged()
		{
			switch (_firPreset)
			{
				case FirType.Пользовательский:
					// If FirCoeffs was never set, the current, already windowed coefficients
					// become the user source and are windowed again below.
					if (_userCoeffs == null)
						_userCoeffs = _firCoeffs;
					_firCoeffs = GetUserFirPreset(_userCoeffs, _widthX, _widthY);
					break;
				case FirType.Плоский:
					_firCoeffs = GetFlatFirPreset(_widthX, _widthY);
					// The flat preset resets both sigmas to 1; the sigmas are read only by the
					// СинусХ preset.
					_firSigmaX = _firSigmaY = 1;
					break;
				case FirType.СинусХ:
					_firCoeffs = GetSinxXFirPreset(_widthX, _firSigmaX, _widthY, _firSigmaY);
					break;
			}

			double[] wx, wy;
			switch (_firWindow)
			{
				case WeightWindow.Синус:
					wx = GetSinWin(_widthX);
					wy = GetSinWin(_widthY);
					break;
				case WeightWindow.FlatTop:
					wx = GetFlatTopWin(_widthX);
					wy = GetFlatTopWin(_widthY);
					break;
				case WeightWindow.Барлетта:
					wx = GetBarlettWin(_widthX);
					wy = GetBarlettWin(_widthY);
					break;
				case WeightWindow.БлэкманаХарриса:
					wx = GetBlackmanHarrissWin(_widthX);
					wy = GetBlackmanHarrissWin(_widthY);
					break;
				case WeightWindow.Ханна:
					wx = GetHannWin(_widthX);
					wy = GetHannWin(_widthY);
					break;
				case WeightWindow.Хемминга:
					wx = GetHammingWin(_widthX);
					wy = GetHammingWin(_widthY);
					break;
				default:
					wx = GetFlatWin(_widthX);
					wy = GetFlatWin(_widthY);
					break;
			}
			// The window is applied as an outer product: coefficient (j,i) is multiplied by
			// wy[j]*wx[i].
			for (int j = 0; j < _widthY; j++)
				for (int i = 0; i < _widthX; i++)
					_firCoeffs[j][i] *= wy[j] * wx[i];

			Curves=new IPointList[_widthY];
			xs=new double[_widthX];
			// Abscissas are offsets from the centre; width 5 gives -2.5, -1.5, -0.5, 0.5, 1.5.
			for (int i = 0; i < _widthX; i++)
				xs[i] = i - _widthX / 2.0;

			for (int j = 0; j < _widthY; j++)
				Curves[j] = new PointPairList(xs,_firCoeffs[j]);
		}

		public IPointList[] Curves { get; private set; }

		/// <summary>
		/// Copies coeffs into a fresh WidthY by WidthX matrix, cropping anything outside it and
		/// leaving zeros where the source is smaller. A 2 by 2 source fitted to 3 by 3 gets a zero
		/// last row and a zero last column.
		/// </summary>
		private static double[][] GetUserFirPreset(double[][] coeffs, int WidthX, int WidthY)
		{
			var res = new double[WidthY][];
			for (int j = 0; j < WidthY; j++)
			{
				res[j] = new double[WidthX];
				for (int i = 0; i < WidthX && j < coeffs.Length && i < coeffs[j].Length; i++)
					res[j][i] = coeffs[j][i];
			}
			return res;
		}

		protected static double[] GetSinWin(int width)
		{
			var res = new double[width];
			// Widths below 4 give all ones here and in each window below. Width 5 gives 0, 0.707,
			// 1, 0.707, 0.
			if (width < 4)
				for (int i = 0; i < width; i++)
					res[i] = 1.0;
			else
				for (int i = 0; i < width; i++)
					res[i] = Math.Sin(Math.PI * i / (width - 1));
			return res;
		}

		protected static double[] GetFlatWin(int width)
		{
			var res = new double[width];
			for (int i = 0; i < width; i++)
				res[i] = 1.0;
			return res;
		}

		protected static double[] GetFlatTopWin(int width)
		{
			var res = new double[width];
			if (width < 4)
				for (int i = 0; i < width; i++)
					res[i] = 1.0;
			else
				for (int i = 0; i < width; i++)
					res[i] = 1 - 1.93 * Math.Cos(2 * Math.PI * i / (width - 1)) +
							 1.29 * Math.Cos(4 * Math.PI * i / (width - 1)) -
							 0.388 * Math.Cos(6 * Math.PI * i / (width - 1)) +
							 0.032 * Math.Cos(8 * Math.PI * i / (width - 1));
			return res;
		}

		protected static double[] GetBarlettWin(int width)
		{
			// r1 is half the span; width 5 gives r1 = 2 and weights 0, 0.5, 1, 0.5, 0.
			var r1 = (width - 1) / 2.0;
			var res = new double[width];
			if (width < 4)
				for (int i = 0; i < width; i++)
					res[i] = 1.0;
			else
				for (int i = 0; i < width; i++)
					res[i] = 1.0 - Math.Abs(i / r1 - 1.0);
			return res;
		}

		protected static double[] GetHannWin(int width)
		{
			var res = new double[width];
			if (width < 4)
				for (int i = 0; i < width; i++)
					res[i] = 1.0;
			else
				for (int i = 0; i < width; i++)
					res[i] = 0.5 - 0.5 * Math.Cos(2 * Math.PI * i / (width - 1));
			return res;
		}

		protected static double[] GetHammingWin(int width)
		{
			// Unlike Hann, the ends stay above zero: width 5 gives 0.08, 0.54, 1, 0.54, 0.08.
			var res = new double[width];
			if (width < 4)
				for (int i = 0; i < width; i++)
					res[i] = 1.0;
			else
				for (int i = 0; i < width; i++)
					res[i] = 0.54 - 0.46 * Math.Cos(2 * Math.PI * i / (width - 1));
			return res;
		}

		protected static double[] GetBlackmanHarrissWin(int width)
		{
			var res = new double[width];
			if (width < 4)
				for (int i = 0; i < width; i++)
					res[i] = 1.0;
			else
				for (int i = 0; i < width; i++)
					res[i] = 0.35875 - 0.48829 * Math.Cos(2 * Math.PI * i / (width - 1)) +
							 0.144232 * Math.Cos(4 * Math.PI * i / (width - 1)) -
							 0.012604 * Math.Cos(6 * Math.PI * i / (width - 1));
			return res;
		}

		/// <summary>
		/// Every coefficient is 1/(WidthX*WidthY), so the weights sum to 1; 3 by 3 gives 1/9 each.
		/// </summary>
		protected static double[][] GetFlatFirPreset(int WidthX, int WidthY = 1)
		{
			var s = WidthY * WidthX;
			var res = new double[WidthY][];
			for (int j = 0; j < WidthY; j++)
			{
				res[j] = new double[WidthX];
				for (int i = 0; i < WidthX; i++)
					res[j][i] = 1.0 / s;
			}
			return res;
		}

		/// <summary>
		/// Builds a separable sin(t)/t kernel centred on (Width-1)/2, where t is the distance from
		/// the centre divided by sigma. The centre uses 1 in place of 0/0. Width 3 with sigma 1
		/// gives 0.841, 1, 0.841 along X.
		/// </summary>
		protected static double[][] GetSinxXFirPreset(int WidthX, double SigmaX, int WidthY = 1, double SigmaY = 0.5)
		{
			var res = new double[WidthY][];
			var cntX = (WidthX - 1) / 2.0;
			var cntY = (WidthY - 1) / 2.0;
			for (int j = 0; j < WidthY; j++)
			{
				var t1 = (cntY - j ) / SigmaY;
				var y = t1==0?1:Math.Sin(t1) / t1;
				res[j] = new double[WidthX];
				for (int i = 0; i < WidthX; i++)
				{
					var t2 =  (cntX - i ) / SigmaX;
					res[j][i] = y * (t2==0?1:Math.Sin(t2) / t2);
				}
			}
			return res;
		}

		public string Name { get; internal set; }
		private double[] xs;

		/// <summary>
		/// Only src[0] is filtered, and the output takes its shape. A source that is neither
		/// DoubleIterator nor SpecPointIterator gives a null result: rows still report progress,
		/// but nothing is computed.
		/// </summary>
		public IProcessIterator Modify(IProcessIterator[] src,Action<int,int> callback)
		{
			ThreadsX0 = (_widthX - 1) / 2.0 ;
			ThreadsY0 = (_widthY - 1) / 2.0 ;
			int Nrows = src[0].RowCount;
			int Ncols = src[0].ColCount;
			IProcessIterator res;
			if(src[0] is DoubleIterator)res=new DoubleIterator(Nrows,Ncols);
			else if(src[0] is SpecPointIterator)res=new SpecPointIterator(Nrows,Ncols);
			else res=null;

			for (int x = 0; x < Nrows; x++)
			{
				// Each row gets its own threadId, so changes to Id1 stay private to one work item,
				// and each item writes only its own row of the destination.
				ThreadPool.QueueUserWorkItem(DoRow, new threadId() { Id0 = x, Id1=0, Src =src[0],Dst = res,Finish = callback});
			}

			return res;
		}
		/// <summary>
		/// Returns the kernel offsets relative to v0 that stay inside 0..cnt-1, plus zf, the kernel
		/// index of offset 0. Width 3, v0 0, cnt 10 gives offsets 0 to 1 with zf 1, so kernel
		/// entries 1 and 2 are used. Width 4 away from the edges gives offsets -1 to +2 with zf 1.
		/// </summary>
		private void getLimits(int v0,int width, int cnt, out int mind, out int maxd,out int zf)
		{
			int wingW = width / 2;
			if (width % 2 != 0)//Позиционирование по нечетным
			{
				mind = (v0 < wingW) ? 0 : v0 - wingW;
				maxd = (v0 + wingW >= cnt) ? (cnt - 1) : v0 + wingW;
				zf = wingW;
			}
			else //Позиционирование по четным, убираем последний
			{
				mind = (v0 < wingW - 1) ? 0 : v0 - wingW + 1;
				maxd = (v0 + wingW >= cnt) ? (cnt - 1) : v0 + wingW;
				zf = wingW - 1;
			}
			mind -= v0;
			maxd -= v0;
		}

		protected virtual void DoRow(object data)
		{
			var p = data as threadId;
			var Ncols = p.Src.ColCount;
			if (p.Dst != null)
			for (int y = 0; y < Ncols; y++)
			{
				p.Id1 = y;
				DoFilter(p);
			}

			// For spectra, the filtered row takes the source row's Scale0 and ScaleStep, so its
			// scale axis matches the input.
			if (p.Dst is SpecPointIterator)
			{
				(p.Dst.GetRawData as SpecData[])[p.Id0].Scale0=(p.Src.GetRawData as SpecData[])[p.Id0].Scale0;
				(p.Dst.GetRawData as SpecData[])[p.Id0].ScaleStep=(p.Src.GetRawData as SpecData[])[p.Id0].ScaleStep;
			}
			// Called once per row with the row index and the total row count, even when the
			// destination is null.
			p.Finish(p.Id0,p.Src.RowCount);
		}

		/// <summary>
		/// Row index Id0 is paired with the Y width and column Id1 with the X width. Near the edges
		/// the sum covers only the taps inside the data and is not renormalised, so a flat 3 by 3
		/// kernel at a corner gives the sum of 4 samples divided by 9.
		/// </summary>
		protected virtual void DoFilter(object data)
		{
			var p = data as threadId;
			var i = p.Id0;
			var j = p.Id1;
			var src = p.Src;
			var dst = p.Dst;
			double res = 0;
			getLimits(i,_widthY, src.RowCount,out var minY, out var maxY, out var zwy);
			getLimits(j,_widthX, src.ColCount,out var minX, out var maxX, out var zwx);

			for (int k = minY; k <= maxY; k++)
			for (int l = minX; l <= maxX; l++)
		{
			res += src[k + i, l + j] * _firCoeffs[k + zwy][l + zwx];
		}

			dst [i, j] = res * Ratio;
		}


		public Control GetControl()
		{
			return null;
		}

		/// <summary>
		/// Work item for one DoRow call: Id0 is the row, Id1 the column being filtered, and Finish
		/// the progress callback.
		/// </summary>
		public class threadId
		{
			public int Id0, Id1;
			public IProcessIterator Src;
			public IProcessIterator Dst;
			public Action<int, int> Finish;
		}

		public enum FirType
		{
			Пользовательский,
			Плоский,
			СинусХ
		}

		public enum WeightWindow
		{
			Прямоугольное,
			Синус,
			FlatTop,
			Хемминга,
			БлэкманаХарриса,
			Барлетта,
			Ханна
		}
	}
}
