/*
 * Fits an ellipse to radii measured at 45° steps. Each radius becomes a point, form_system builds
 * least-squares normal equations for the conic k0·x² + k1·xy + k2·y² + k3·x + k4·y + 1 = 0, and
 * gauss solves them. calc_ellips then turns the coefficients into centre, semi-axes, eccentricity
 * and angle. Calc is the entry point: it widens four radii to eight and returns only A, B, E and
 * S, all zero when any step fails.
 */
using System;
using System.Collections.Generic;

namespace Brideno.Plugins
{
	public class Ellipse
	{
		/// <summary>
		/// Overwritten by ellips with the radius count before form_system reads it.
		/// </summary>
		private int LevCount = 8;

		/// <summary>
		/// Swaps in the first row with a nonzero entry in the column rather than the largest one,
		/// and returns 1 when none exists for columns 0–3; a and b are overwritten.
		/// </summary>
		private static int gauss(float[,] a, float[] b, float[] x)
		{
			int kmax, i, k;
			float[] buf = new float[5];

			for (k = 0; k < 4; k++)
			{
				for (kmax = k; kmax < 5; kmax++)
					if (a[kmax, k] != 0.0) break;
				if (kmax == 5) return 1;
				if (kmax != k)
				{
					for (i = 0; i < 5; i++)
						buf[i] = a[k, i];
					for (i = 0; i < 5; i++)
						a[k, i] = a[kmax, i];
					for (i = 0; i < 5; i++)
						a[kmax, i] = buf[i];
					buf[0] = b[k];
					b[k] = b[kmax];
					b[kmax] = buf[0];
				}

				for (i = k + 1; i < 5; i++)
				{
					b[i] = b[i] - a[i, k] * b[k] / a[k, k];
					for (var j = k + 1; j < 5; j++)
						a[i, j] = a[i, j] - a[i, k] * a[k, j] / a[k, k];
				};
			};
			x[4] = b[4] / a[4, 4];
			x[3] = (b[3] - a[3, 4] * x[4]) / a[3, 3];
			x[2] = (b[2] - a[2, 3] * x[3] - a[2, 4] * x[4]) / a[2, 2];
			x[1] = (b[1] - a[1, 2] * x[2] - a[1, 3] * x[3] - a[1, 4] * x[4]) / a[1, 1];
			x[0] = (b[0] - a[0, 1] * x[1] - a[0, 2] * x[2] - a[0, 3] * x[3] - a[0, 4] * x[4]) / a[0, 0];
			return 0;
		}

		//функция formSystem
		void form_system(List<int> skip, float[] x, float[] y, float[,] a, float[] b)
		{
			// Each point's residual is the conic's value at that point. a and b collect sums of
			// products of x², xy, y², x and y, so the system is symmetric and needs at least five
			// non-skipped points for a unique solution.
			float s22 = 0;
			float s12 = 0;
			float s11 = 0;
			for (var i = 0; i < 5; i++)
				for (var j = 0; j < 5; j++)
					a[i, j] = 0.0F;

			for (var i = 0; i < 5; i++)
				b[i] = 0;

			for (var i = 0; i < LevCount; i++)
			{
				if (skip.Contains(i))
					continue;

				s11 = x[i] * x[i];
				s12 = x[i] * y[i];
				s22 = y[i] * y[i];

				a[0, 0] = a[0, 0] + s11 * s11;
				a[0, 1] = a[1, 0] = a[1, 0] + s11 * s12;
				a[0, 2] = a[2, 0] = a[2, 0] + s12 * s12;
				a[0, 3] = a[3, 0] = a[3, 0] + s11 * x[i];
				a[0, 4] = a[4, 0] = a[4, 0] + s12 * x[i];
				a[1, 1] = a[1, 1] + s12 * s12;
				a[1, 2] = a[2, 1] = a[2, 1] + s12 * s22;
				a[1, 3] = a[3, 1] = a[3, 1] + s12 * x[i];
				a[1, 4] = a[4, 1] = a[4, 1] + s12 * y[i];
				a[2, 2] = a[2, 2] + s22 * s22;
				a[2, 3] = a[3, 2] = a[3, 2] + s12 * y[i];
				a[2, 4] = a[4, 2] = a[4, 2] + s22 * y[i];
				a[3, 3] = a[3, 3] + s11;
				a[3, 4] = a[4, 3] = a[4, 3] + s12;
				a[4, 4] = a[4, 4] + s22;
				b[0] = b[0] - s11;
				b[1] = b[1] - s12;
				b[2] = b[2] - s22;
				b[3] = b[3] - x[i];
				b[4] = b[4] - y[i];
			}
		}

		//функция CalcEllips
		private static int calc_ellips(float[] koefs, ref float x0, ref float y0, ref float alfa, ref float a, ref float b, ref float e, float se)
		{
			// aa is the determinant of the conic's 3×3 matrix and bb that of its quadratic part;
			// bb = 0 means there is no single centre.
			float aa = koefs[0] * koefs[2] * 1.0F +
				2F * (koefs[1] / 2.0F) * (koefs[3] / 2.0F) * (koefs[4] / 2.0F) -
				koefs[2] * (koefs[3] / 2.0F) * (koefs[3] / 2.0F) -
				koefs[0] * (koefs[4] / 2.0F) * (koefs[4] / 2.0F) -
				1F * (koefs[1] / 2.0F) * (koefs[1] / 2.0F);

			float bb = koefs[0] * koefs[2] -
				(koefs[1] / 2.0F) * (koefs[1] / 2.0F);

			if (bb == 0)
				return 1;

			x0 = (koefs[1] / 2.0F * koefs[4] / 2.0F - koefs[2] * koefs[3] / 2.0F) / bb;
			y0 = (koefs[1] / 2.0F * koefs[3] / 2.0F - koefs[0] * koefs[4] / 2.0F) / bb;

			float cc = (koefs[0] - koefs[2]) * (koefs[0] - koefs[2]) + koefs[1] * koefs[1];
			if (cc < 0)
				return 2;


			cc = (float)Math.Sqrt(cc);

			// a and b first hold the eigenvalues of the quadratic part, and the semi-axes are
			// sqrt(-aa / (λ·bb)). Example, a circle of radius 10: k0 = k2 = -0.01 with the rest 0
			// gives aa = bb = 0.0001, both eigenvalues -0.01, both semi-axes 10, e = 0 and S ≈
			// 314.2.
			a = (koefs[0] + koefs[2] + cc) / 2;
			b = (koefs[0] + koefs[2] - cc) / 2;

			if (a == 0)
				return 3;

			if (-aa / (a * bb) < 0 || -aa / (b * bb) < 0)
				return 5;

			a = (float)Math.Sqrt(-aa / (a * bb));

			if (b == 0)
				return 4;

			b = (float)Math.Sqrt(-aa / (b * bb));

			if (a > b)
				e = (float)Math.Sqrt(a * a - b * b) / a;
			else
				e = (float)Math.Sqrt(b * b - a * a) / b;

			se = (float)Math.PI * a * b;


			// The angle is set only when k0 ≠ k2; otherwise alfa keeps the caller's value.
			if (koefs[0] - koefs[2] != 0)
			{
				alfa = koefs[1] / (koefs[0] - koefs[2]);
				alfa = (float)Math.Atan(alfa) / 2;
				if (Math.Sin(2 * alfa) * koefs[1] < 0)
					alfa += (float)(Math.PI / 2);
				else
					if (Math.Sin(2 * alfa) * koefs[1] < 0)
					alfa -= (float)(Math.PI / 2);
			}

			return 0;
		}

		public int ellips(float[] r, List<int> skip, ref float ctx, ref float cty, ref float alfa, ref float a, ref float b, ref float e, ref float s)
		{
			LevCount = r.Length;
			float[] x = new float[LevCount];
			float[] y = new float[LevCount];
			float[,] a1 = new float[5, 5];
			float[] b1 = new float[5];
			float[] koefs = new float[5];

			for (var k = 0; k < LevCount; k++)
			{
				// Radius k lies at k·45°, so eight radii cover one turn; indices in skip are left
				// out of the fit.
				x[k] = r[k] * (float)Math.Cos(Math.PI / 4 * (float)k);
				y[k] = r[k] * (float)Math.Sin(Math.PI / 4 * (float)k);
			};

			form_system(skip, x, y, a1, b1);

			if (gauss(a1, b1, koefs) != 0)
				return 1;

			if (calc_ellips(koefs, ref ctx, ref cty, ref alfa, ref a, ref b, ref e, s) != 0)
				return 1;

			s = (float)Math.PI * a * b;

			return 0;
		}


		public EllipseCalcData Calc(double[] r)
		{
			return Calc(r, new List<int>());
		}

		public EllipseCalcData Calc(double[] r, List<int> skip)
		{
			// Four radii become eight by inserting the mean of each neighbouring pair, wrapping
			// the last with the first: [10, 20, 30, 40] → [10, 15, 20, 25, 30, 35, 40, 25].
			if (r.Length == 4)
			{
				var np = new double[8];
				for (var i = 0; i < 4; i++)
				{
					np[i * 2] = r[i];

					var inx = i + 1;
					if (i == 3)
						inx = 0;

					np[i * 2 + 1] = (r[i] + r[inx]) / 2;
				}
				r = np;
			}

			var rr = new float[r.Length];

			for (var i = 0; i < rr.Length; i++)
				rr[i] = (float)r[i];

			float cx = 0, cy = 0, alpha = 0, ea = 0, eb = 0, ee = 0, s = 0;

			if (ellips(rr, skip, ref cx, ref cy, ref alpha, ref ea, ref eb, ref ee, ref s) != 0)
				return new EllipseCalcData();

			return new EllipseCalcData() { A = ea, B = eb, E = ee, S = s };
		}
	}

	public class EllipseCalcData
	{
		public double A { get; set; }
		public double B { get; set; }
		public double E { get; set; }
		public double S { get; set; }
	}
}
