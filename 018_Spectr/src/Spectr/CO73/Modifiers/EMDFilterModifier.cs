/*
 * Smooths each row, or each column for curve sources, by empirical mode decomposition. DoEmd
 * splits the line into ImfStepCount mode rows by repeated sifting. It then zeroes the oscillation
 * segments of each mode whose amplitude stays below a level set by the residual and a per-mode
 * threshold, and sums the remaining modes into the result. Modify queues one thread-pool item per
 * line and returns the result before the items finish, and the callback reports each finished
 * line.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using Spectr.Model;
using Spectr.CO73.Model;
using System.Windows.Forms;
using ZedGraph;


namespace Spectr.CO73.Modifiers
{
	public class EMDFilterModifier : IModifier
	{
		public class threadId
		{
			public int Id0;
			public int Id1;
			public IProcessIterator Src;
			public IProcessIterator Dst;
			public Action<int, int> Finish = null;
			public bool Vertical=false;
		}
		/// <summary>
		/// Threshold is the base value fed to GetThreshold, ImfStepCount sets how many mode rows
		/// are built, and MaxEmdStepCount caps the sift passes per mode.
		/// </summary>
		public double Threshold { get; set; } = 35.0;
		public int ImfStepCount { get; set; } = 15;
		public int MaxEmdStepCount { get; set; } = 15;
		public IProcessIterator Modify(IProcessIterator[] src, Action<int, int> callback)
		{
			bool Vertical = false;
			int rows = src[0].RowCount;
			int cols = src[0].ColCount;
			IProcessIterator resI;
			if (src[0] is DoubleIterator) resI = new DoubleIterator(rows, cols);
			else if (src[0] is SpecPointIterator) resI = new SpecPointIterator(rows, cols);
			else if (src[0] is CurveIterator)
			{
				// Curve sources are processed by column: Vertical makes each work item take one
				// column and read and write by [j, column].
				resI = (src[0] as CurveIterator).IsVCurve()?
					new CurveIterator(rows, true)
					:new CurveIterator(rows, false);
				Vertical = true;
			}
			else
				resI = null;

			var cnt = Vertical ? cols : rows;
			for (int i = 0; i < cnt; i++)
			{
				ThreadPool.QueueUserWorkItem(DoRow, new threadId
				{
					Id0 = i,
					Id1 = 0,
					Src = src[0],
					Dst = resI,
					Vertical = Vertical,
					Finish = callback
				});
			}
			return resI;
		}

		private void DoRow(object id)
		{
			var tids = id as threadId;
			DoEmd(tids.Src, tids.Dst, tids.Id0, tids.Vertical);
			tids.Finish(tids.Id0, tids.Vertical ? tids.Src.ColCount : tids.Src.RowCount);
		}
		/// <summary>
		/// Scans from the last point toward the first and seeds both sets with the last point, then
		/// alternately takes a peak and a trough, so the sets hold alternating extrema in
		/// descending x. A peak must exceed its right neighbour and at least equal its left one,
		/// and a trough the reverse. The first point is never tested.
		/// </summary>
		private void GetMinMaxSets(IProcessIterator src, int row, out double[] minX, out double[] minY, out double[] maxX, out double[] maxY)
		{
			var tMinX = new List<double>();
			var tMinY = new List<double>();
			var tMaxX = new List<double>();
			var tMaxY = new List<double>();
			var tPt = src.ColCount;
			tMinX.Add(tPt - 1);
			tMinY.Add(src[row, tPt - 1]);
			tMaxX.Add(tPt - 1);
			tMaxY.Add(src[row, tPt - 1]);
			bool F = true;
			for (int i = tPt - 2; i > 0; i--)
			{
				double A3 = src[row, i + 1];
				double A2 = src[row, i];
				double A1 = src[row, i - 1];
				if (F)
				{
					if (A2 > A3 && A2 >= A1)
					{
						tMaxX.Add(i);
						tMaxY.Add(A2);
						F = false;
					}
				}
				else
				{
					if (A2 < A3 && A2 <= A1)
					{
						tMinX.Add(i);
						tMinY.Add(A2);

						F = true;
					}
				}
			}
			minX = tMinX.ToArray();
			minY = tMinY.ToArray();
			maxX = tMaxX.ToArray();
			maxY = tMaxY.ToArray();;
		}

		private void EmdStep(IProcessIterator src, int row, IProcessIterator IMF, int ImfIdx, IProcessIterator Residuals, bool vert=false)
		{
			double[] MinX, MinY, MaxX, MaxY;
			int tPt = IMF.ColCount;
			for (int i = 0; i < tPt; i++)
			{
				IMF[ImfIdx, i] = vert ? src[i, row] : src[row, i];
				Residuals[ImfIdx, i] = 0;
			}
			int MinXLen = 500;
			// Each sift moves the mean of the two envelopes from the IMF row to the residual row,
			// so their sum stays equal to the input at every point. Fewer than 4 minima, seed
			// point included, ends sifting early.
			for (int iStep = 0; iStep < MaxEmdStepCount; iStep++)
			{
				GetMinMaxSets(IMF, ImfIdx, out MinX, out MinY, out MaxX, out MaxY);
				MinXLen = MinX.Count();
				if (MinXLen < 4)
					return; //Слишком мало осцилляций
				var MaxSpline = new Polynome(MaxX, MaxY);
				var MinSpline = new Polynome(MinX, MinY);
				for (int i = 0; i < tPt; i++)
				{
					int pos = i;
					double val = (MaxSpline[pos] + MinSpline[pos]) / 2;
					IMF[ImfIdx, i] -= val;
					Residuals[ImfIdx, i] += val;
				}
			}
		}
		private void DoEmd(IProcessIterator src, IProcessIterator res, int row, bool vert=false)
		{
			int tPt = src.ColCount;
			int tRow = src.RowCount;

			IProcessIterator tIMF = new DoubleIterator(ImfStepCount, vert ? tRow : tPt);
			IProcessIterator tIMF_Resid = new DoubleIterator(ImfStepCount, vert ? tRow : tPt);
			// Only this first call reads the source with vert. Later levels decompose the previous
			// level's residual, which is already a row of tIMF_Resid, so vert is not passed.
			EmdStep(src, row, tIMF, 0, tIMF_Resid, vert);
			for (int i = 1; i < ImfStepCount; i++)
			{
				EmdStep(tIMF_Resid, i - 1, tIMF, i, tIMF_Resid);
			}
			for (int i = 0; i < ImfStepCount; i++)
			{
				ImfFilter(tIMF, tIMF_Resid, i, GetThreshold(Threshold, i));
			}
			// The last residual is not added back, so only the filtered modes form the output; res
			// is accumulated with +=, so it must start at zero.
			for (int i = 0; i < ImfStepCount; i++)
			{
				for (int j = 0; j < (vert ? tRow : tPt); j++)
					if (vert)
					{
						res[j, row] += tIMF[i, j];
					}
					else
					{
						res[row, j] += tIMF[i, j];
					}
			}
			if (res is SpecPointIterator)
			{
				(res.GetRawData as SpecData[])[row].Scale0 = (src.GetRawData as SpecData[])[row].Scale0;
				(res.GetRawData as SpecData[])[row].ScaleStep = (src.GetRawData as SpecData[])[row].ScaleStep;
			}
			if (res is CurveIterator)
			{
				(res.GetRawData as CurveData).DepthData = (src.GetRawData as CurveData).DepthData;
			}
		}

		/// <summary>
		/// Splits the mode into segments that end where consecutive values change sign or touch
		/// zero. A segment with no point above sqrt(|residual|)*thres is zeroed from its end back
		/// to its start. Points after the last sign change are left as they are.
		/// </summary>
		private void ImfFilter(IProcessIterator iMF, IProcessIterator resid, int i, double thres)
		{
			int tPt = iMF.ColCount;
			int left = 0;
			bool F = false;
			for (int j = 0; j < tPt - 1; j++)
			{
				double A = iMF[i, j];
				double T = Math.Sqrt(Math.Abs(resid[i, j])) * thres;
				if (Math.Abs(A) > T)
					F = true;
				if (A * iMF[i, j + 1] <= 0)
				{
					if (!F)
					{
						for (int k = j; k >= left; k--)
							iMF[i, k] = 0;
					}
					F = false;
					left = j + 1;
				}
			}
		}

		private double GetThreshold(double threshold, int i)
		{
			// Decays by e^-10 per level: with 35, level 0 uses 35 and level 1 about 0.0016.
			return threshold * Math.Exp(-i / 0.1);
		}
		public Control GetControl()
		{
			return null;
		}

		/// <summary>
		/// Akima spline through the given points, built by alglib over the shorter of the two
		/// arrays.
		/// </summary>
		private class Polynome
		{
			alglib.spline1dinterpolant poly;

			public Polynome(double[] x, double[] y)
			{
				var len = (x.Count() > y.Count() ? y.Count() : x.Count());

				alglib.spline1dbuildakima(x, y, len, out poly);
			}
			public double Calc(double x)
			{
				return alglib.spline1dcalc(poly, x);
			}
			public double this[double x] { get { return Calc(x); } }
		}
	}
}
