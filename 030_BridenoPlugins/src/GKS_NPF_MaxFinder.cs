/*
 * Finds a spectral peak in a float spectrum inside an energy window and checks that its shape and
 * height fit expectations. It also sums counts over a separate energy window. FindMax turns L and
 * R into bin indices with the bin width dE and collects local maxima above a noise floor scaled by
 * speed. It keeps the tallest one, then validates it with CheckPeakCorrelation and
 * IsAboveCompareLevel. The shape check walks outward from the peak to build an eight-point mask
 * and compares it with the calibration matrix picked by SourсeType. Each call overwrites the
 * Current* properties, so they describe only the most recent FindMax or GetIntSum.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;


namespace Brideno.Plugins
{
	[TypeConverter(typeof(PropertySorter))]
    public partial class GKS_NPF_MaxFinder
    {
		/// <summary>
		/// When set, FindMax also rejects a peak that is not high enough relative to the spectrum
		/// at this other finder's PeakE; when null, that comparison always passes.
		/// </summary>
		GKS_NPF_MaxFinder CompareFinder_ = null;
		[Browsable(false)]
		public GKS_NPF_MaxFinder CompareFinder { get { return CompareFinder_; } set { CompareFinder_ = value; } }

		/// <summary>
		/// L and R are energies; dividing by dE and truncating gives the search window's bin
		/// indices, clamped to the array.
		/// </summary>
		double _L;
		[DisplayName("Граница поиска слева, кэВ")]
		[PropertyOrder(10)]
		[TypeConverter(typeof(NormDoubleConverter))]
		public double L { get { return _L; } set { _L = value; } }

		double _R;
		[DisplayName("Граница поиска справа, кэВ")]
		[PropertyOrder(20)]
		[TypeConverter(typeof(NormDoubleConverter))]
		public double R { get { return _R; } set { _R = value; } }

		/// <summary>
		/// SumL and SumR bound the inclusive bin range that GetIntSum adds up.
		/// </summary>
		double _SumL;
		[DisplayName("Граница суммы слева, кэВ")]
		[PropertyOrder(21)]
		[TypeConverter(typeof(NormDoubleConverter))]
		public double SumL { get { return _SumL; } set { _SumL = value; } }

		double _SumR;
		[DisplayName("Граница суммы справа, кэВ")]
		[PropertyOrder(22)]
		[TypeConverter(typeof(NormDoubleConverter))]
		public double SumR { get { return _SumR; } set { _SumR = value; } }

		double _PeakE;
		[DisplayName("Ожидаемый пик, кэВ")]
		[PropertyOrder(30)]
		[TypeConverter(typeof(NormDoubleConverter))]
		public double PeakE { get { return _PeakE; } set { _PeakE = value; } }

		GKS_NPF_ElementType _ElementType;
		[DisplayName("Элемент")]
		[PropertyOrder(50)]
		[Browsable(false)]
		public GKS_NPF_ElementType ElementType { get { return _ElementType; } set { _ElementType = value; } }

		/// <summary>
		/// Scaled in FindMax by 100 / max(50, speed): with MinVal 10, speed 200 gives a floor of 5,
		/// while speed 20 is raised to 50 and gives 20.
		/// </summary>
		double _MinVal;
		[DisplayName("Минимальное значение")]
		[PropertyOrder(60)]
		[TypeConverter(typeof(NormDoubleConverter))]
		public double MinVal { get { return _MinVal; } set { _MinVal = value; } }

		double _MinCorelKoef;
		[DisplayName("Мин. коэф. корреляции")]
		[PropertyOrder(70)]
		[TypeConverter(typeof(NormDoubleConverter))]
		public double MinCorelKoef { get { return _MinCorelKoef; } set { _MinCorelKoef = value; } }

		double _MaxOtklon;      
		[DisplayName("Макс. ср. кв. отклонение")]
		[PropertyOrder(70)]
		[TypeConverter(typeof(NormDoubleConverter))]
		public double MaxOtklon { get { return _MaxOtklon; } set { _MaxOtklon = value; } }

		[DisplayName("Калибровочная матрица")]
		[PropertyOrder(80)]
		public double[] ClbMatrix { get { return GetClbMatrix(); } }

		[DisplayName("Калибровочные коэфициенты")]
		[PropertyOrder(80)]
		public float[] ClbKoefs { get { return GetClbKoefs(); } }

		/// <summary>
		/// Mixture selects the Al calibration arrays; every other value selects the CsJ ones.
		/// </summary>
		GKS_NPF_Config.GksSourсeType ScrType;
		[Browsable(false)]
		public GKS_NPF_Config.GksSourсeType SourсeType { get { return ScrType; } set { ScrType = value; } }

		double _CurrentSum;
		[Browsable(false)]
		public double CurrentSum { get { return _CurrentSum; } set { _CurrentSum = value; } }

		int _CurrentMax;
		[Browsable(false)]
		public int CurrentMax { get { return _CurrentMax; } set { _CurrentMax = value; } }

		double _CurrentMaxVal;
		[Browsable(false)]
		public double CurrentMaxVal { get { return _CurrentMaxVal; } set { _CurrentMaxVal = value; } }

		[Browsable(false)]
		public string Name { get { return ElementType.ToString(); } }

		double _CurrentCorrel;
		[Browsable(false)]
		public double CurrentCorrel { get { return _CurrentCorrel; } set { _CurrentCorrel = value; } }

		double _CurrentOtklon;
		[Browsable(false)]
		public double CurrentOtklon { get { return _CurrentOtklon; } set { _CurrentOtklon = value; } }


		double _MaxCompareKoef;
		[Browsable(false)]
		public double MaxCompareKoef { get { return _MaxCompareKoef; } set { _MaxCompareKoef = value; } }



		/// <summary>
		/// The mask holds four positions on each side of the peak, eight in all; the calibration
		/// matrix must have the same length, or CalcCorrelation and CalcDeviation throw.
		/// </summary>
		public const int MatrixSideSize = 4;
		public const int MatrixLength = 2 * MatrixSideSize;

		public GKS_NPF_MaxFinder()
		{
			SourсeType = GKS_NPF_Config.GksSourсeType.CsJ;
			MinCorelKoef = 0.99;
			MaxOtklon = 0.08;
		}
        /// <summary>
        /// Sets CurrentMax to -1 to mean no peak yet; the parameterless constructor leaves it at 0.
        /// </summary>
        public GKS_NPF_MaxFinder(GKS_NPF_ElementType type, double l, double r, double sumL, double sumR, double p, double minVal)
		{
			SourсeType = GKS_NPF_Config.GksSourсeType.CsJ;
			L = l;
            R = r;
			SumL = sumL;
			SumR = sumR;		
			PeakE = p;						
			CurrentMax = -1;
			ElementType = type;			
			MinVal = minVal;
			MinCorelKoef = 0.99;
			MaxOtklon = 0.08;
		}


		/// <summary>
		/// Truncates toward zero: L = 661 with dE = 2.5 gives bin 264.
		/// </summary>
		int GetBeginIndex(double dE, int ArrayLength) // From
		{
			int ret = (int)(L / dE);
			if (ret < 0) ret = 0;
			if (ret >= ArrayLength) ret = ArrayLength - 1;
			return ret;
		}
		int GetEndIndex(double dE, int ArrayLength) // To
		{
			int ret;
			if ((ret = (int)(R / dE)) >= ArrayLength) ret = ArrayLength - 1;
			if (ret < 0) ret = 0;
			return ret;
		}





		/// <summary>
		/// If SumR maps to a lower bin than SumL, the loop does not run and the sum is 0.
		/// </summary>
		public double GetIntSum(float[] sp, double dE)
		{
			double ret = 0;
			int from = (int)(SumL / dE);
			if (from < 0) from = 0;
			if (from >= sp.Length) from = sp.Length - 1;
			int to = (int)(SumR / dE);
			if (to < 0) to = 0;
			if (to >= sp.Length) to = sp.Length - 1;
			for (int i = from; i <= to; i++)
				ret += sp[i];
			CurrentSum = ret;

			return ret;
		}
		public override string ToString()
		{
			return Name;
		}






		public int FindMax(float[] sp, double dE, double speed)
		{
			int GetBeginIndex_ = GetBeginIndex(dE, sp.Length);
			int GetEndIndex_ = GetEndIndex(dE, sp.Length);

			List<int> candidates = new List<int>();

			int delta = 3;
			var Wmin = MinVal*100/ Math.Max(50,speed); 

			// The first and last window bins are skipped so that i - 1 and i + 1 are always valid.
			for (int i = GetBeginIndex_ + 1; i < GetEndIndex_; i++)
			{
				float dPrev = sp[i] - sp[i - 1];
				float dNext = sp[i + 1] - sp[i];
				// The two tests keep only points where the slope turns from rising or flat to
				// falling or flat. For 3,5,4 the slopes are 2 and -1, so the point is kept. For
				// 5,5,4 the slopes are 0 and -1, so the left edge of a flat top is kept too.
				if (dPrev * dNext > 0) continue;
				if (dPrev <= 0 && dNext >= 0) continue;
				if (sp[i] <= Wmin) continue; // We disregard the peaks correlating with noise

				// A candidate must not be exceeded by any sample within three bins on either side;
				// equal values are allowed.
				bool ok = true;
				for (int j = i - delta; j <= i + delta; j++)
				{
					if (j < 0 || j >= sp.Length) continue;
					if (sp[j] > sp[i]) ok = false;
				}
				if (ok) candidates.Add(i);
			}

			// With a strict comparison, the earliest of equally tall candidates wins; with no
			// candidates max stays -1, which CheckPeakCorrelation rejects.
			int max = -1;
			float maxVal = float.MinValue;
			for (int i = 0; i < candidates.Count; i++)	
				if (sp[candidates[i]] > maxVal)
				{
					max = candidates[i];
					maxVal = sp[candidates[i]];
				}

			if (CheckPeakCorrelation(max, sp) == false) max = -1;
			else if (IsAboveCompareLevel(max, sp, dE) == false) max = -1;

			CurrentMax = max;
			if (CurrentMax > 0) CurrentMaxVal = sp[CurrentMax]; else CurrentMaxVal = 0;
			return max;
		}

		/// <summary>
		/// Compares three-bin sums: with 300 around the peak and 100 around the other finder's
		/// PeakE the ratio is 3, and the check passes only if that exceeds MaxCompareKoef. The
		/// bounds checks keep both neighbours in range.
		/// </summary>
		bool IsAboveCompareLevel(int index, float[] pikMas, double dE)
		{
			if (CompareFinder == null) return true;
			if (index < 1) return false;

			if (index >= pikMas.Length - 1) return false;
			int FromIndex = (int)(Math.Round(CompareFinder.PeakE / dE));

			if (FromIndex < 1) return false;
			if (FromIndex >= pikMas.Length - 1) return false;

			var left = pikMas[index] + pikMas[index - 1] + pikMas[index + 1];
			var right = pikMas[FromIndex] + pikMas[FromIndex - 1] + pikMas[FromIndex + 1];
			return left / right > MaxCompareKoef;
		}

		#region Block of alghoritms from ClassicSpectrum

		/// <summary>
		/// The Current values are reset first so that a rejected or unmeasurable peak leaves zeros
		/// behind.
		/// </summary>
		bool CheckPeakCorrelation(int i, float[] sp)
		{
			CurrentCorrel = 0;
			CurrentOtklon = 0;
			if (i < 0)
				return false;
			double[] subMas = GetPeakMask(i, sp);
			if (subMas == null) return false;

			CurrentCorrel = CalcCorrelation(subMas);
			CurrentOtklon = CalcDeviation(subMas);
			if (CurrentCorrel < MinCorelKoef)
				return false;

			return CurrentOtklon <= MaxOtklon;
		}

		double[] GetClbMatrix()
		{			
			var sourс = SourсeType;
			if (sourс == GKS_NPF_Config.GksSourсeType.Mixture)
				return GetClbMatrixFor_Al();
			else
				return GetClbMatrixFor_CsJ();
		}

		float[] GetClbKoefs()
		{
			
			var sourс = SourсeType;
			if (sourс == GKS_NPF_Config.GksSourсeType.Mixture)
				return GetClbKoefsFor_Al();
			else
				return GetClbKoefsFor_CsJ();
		}

		double[] GetPeakMask(int findex, float[] a)
		{
			// The bin width is rederived by assuming the found bin sits exactly at PeakE: PeakE
			// 662 at bin 265 gives about 2.498 per bin.
			double dE = PeakE / findex;
			double[] matrix = GetClbMatrix();
			float[] koefs = GetClbKoefs();

			// The walk limits are 2.5 times the first and last matrix entries, in bins; the left
			// one uses Abs and truncation, the right one uses rounding.
			int l = findex - (int)(Math.Abs(2.5 * matrix[0]) / dE);
			int r = findex + (int)Math.Round(2.5 * matrix[matrix.Length - 1] / dE);
			if (l < 0) l = 0;
			if (l >= a.Length) l = a.Length - 1;
			if (r < 0) r = 0;
			if (r >= a.Length) r = a.Length - 1;

			var mask = new int[MatrixLength];
			float max = a[findex];
			int n = MatrixSideSize;
			int m = 0;

			// Walks right and records the first bin below max times koefs[0], then the next below
			// max times koefs[1], and so on, filling mask[4..7]. Fewer than four hits before r
			// makes the mask null.
			for (int rc = findex + 1; rc <= r; rc++)
			{
				if (a[rc] >= max * koefs[m]) continue;
				mask[n + m] = rc;
				m++;
				if (m >= MatrixSideSize) break;
			}
			if (m != MatrixSideSize) return null;

			// The left walk fills mask[3] down to mask[0], so the mask runs in ascending bin
			// order, matching the matrix layout.
			m = 0;
			n = MatrixSideSize - 1;
			for (int rc = findex - 1; rc >= l; rc--)
			{
				if (a[rc] >= max * koefs[m]) continue;
				mask[n - m] = rc;
				m++;
				if (m >= MatrixSideSize) break;
			}
			if (m != MatrixSideSize) return null;

			// Each bin becomes an energy offset from PeakE, so the peak bin maps to 0 and findex +
			// 3 maps to 3 times dE.
			return mask.Select(x => ((double)x * dE - PeakE)).ToArray();
		}

		/// <summary>
		/// Pearson correlation between the measured offsets and the calibration matrix; 1 means a
		/// perfectly linear match.
		/// </summary>
		double CalcCorrelation(double[] x_array)
		{
            double[] y_array = GetClbMatrix();
			if (x_array.Length != y_array.Length)
				throw new Exception("error2");
			double average_x = x_array.Average();
			double average_y = y_array.Average();


			double first = x_array.Select((x, i) => (x - average_x) * (y_array[i] - average_y)).Sum();
			double second = x_array.Select(x => Math.Pow(x - average_x, 2)).Sum();
			double third = y_array.Select(y => Math.Pow(y - average_y, 2)).Sum();

			return first / (Math.Sqrt(second) * Math.Sqrt(third));
		}

		/// <summary>
		/// Shifts both arrays by PeakE and returns the square root of the summed squared relative
		/// errors, not a mean. An entry of 670 against 668 contributes about 0.003 before squaring.
		/// </summary>
		double CalcDeviation(double[] x_array)
		{
			double[] I_total_in_counts_array = GetClbMatrix();
			if (x_array.Length != I_total_in_counts_array.Length)
				throw new Exception("error2");
			x_array = x_array.Select(x => x + PeakE).ToArray();
			var matrix = I_total_in_counts_array.Select(x => x + PeakE).ToArray();

			return Math.Sqrt(x_array.Select((x, i) => Math.Pow(x / matrix[i] - 1, 2)).Sum());
		}
		#endregion Block of alghoritms from ClassicSpectrum

	}
}
