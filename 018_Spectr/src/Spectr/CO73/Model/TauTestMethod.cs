/*
 * Builds a histogram of decay constants for each row. For each pair of columns j<k, from 15 up to
 * the second-last column, it estimates tau from the two amplitudes and adds one to column (int)tau
 * of a new TimePointIterator.
 */
using System;
using Spectr.Model;

namespace Spectr.CO73.Model
{
	public class TauTestMethod : ModifyMethod
	{
		public override string Name => "TauTest";

		protected override MethodErrorCode ProcessFilter(IProcessIterator[] data, string[] pars, Action<int, int> callback)
		{
			Data.FreeData(pars[2]);
			var res=GetRes(data[0]);
			Data.SetData(pars[2],res.GetRawData);
			return MethodErrorCode.Ok;
		}

		private IProcessIterator GetRes(IProcessIterator src)
		{
			int n = src.RowCount;
			int m = src.ColCount;
			var res=new TimePointIterator(n,m);
			for (int i = 0; i < n; i++)
			{
				Calc(src,res,i,15,m-1);
			}
			return res;
		}

		private void Calc(IProcessIterator src,TimePointIterator res, int i, int cntj0, int cntj)
		{
			var a1=src[i, cntj0/2];
			double[] taus = new double[cntj];
			for (int j=cntj0;j<cntj;j++)
			{
				for (int k = j+1; k < cntj && k<j+cntj; k++)
				{
					double aa;
					var tau = tt(src[i, j],src[i, k],j,k,out aa);
					// Tau above cntj is clamped to cntj-1, and only tau above 7 (cntj0/2) is
					// counted, so negative tau from rising amplitudes is dropped.
					if (tau > cntj) tau = cntj - 1;
					if (tau > cntj0/2)
					{
						res[i,(int) tau] += 1;
					}
				}
			}
		}

		private double tt(double a1, double a2, int t1, int t2, out double aa)
		{
			double tau1 = 0;
			aa = 0;
			if ((a1 * a2) <= 0) return tau1;
			// Derived from a = A·exp(-t/tau). Amplitudes of 100 at 20 and 50 at 30 give 10/ln 2 ≈
			// 14.4, counted in column 14. Pairs with a zero or a sign change return 0.
			tau1 = (t2 - t1) / (Math.Log(a1 / a2));
			if (tau1 > 0) aa=a1 / Math.Exp(-t1 / tau1)/10000.0;

			return tau1;
		}
	}
}
