/*
 * Designs a Butterworth band filter from the sampling rate fs, passband edges fpa and fpb,
 * stopband edges fsa and fsb, and attenuations Apass and Astop. Design derives the order from the
 * ripple factors, then builds one 3-coefficient section when the order is odd plus one
 * 5-coefficient section per pair of orders. It returns denominators in a, numerators in b and
 * intermediate values in p. ConvertToSingleSection multiplies the sections into a single
 * polynomial pair through MultPoly.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BeldeDor.MathLib {
	/// <summary>
	/// Реализация класса разработки полосно-пропускающего фильтра Баттерворта
	/// </summary>
	internal class BandpassBandstopButterworthFilter {
		/// <summary>Метод для разработки фильтра с полосой пропускания (bandpass filter)</summary>
		public static void Design(
			double s,
			double fs,
			double fpa,
			double fpb,
			double fsa,
			double fsb,
			double Apass,
			double Astop,
			out double[][] a,
			out double[][] b,
			out double[] p) {
			a = null;
			b = null;
			p = null;
			// Let A = 2π·fpa/fs and B = 2π·fpb/fs. Then c equals cos((A+B)/2)/cos((A−B)/2), and D
			// is the frequency whose cos(2πD/fs) equals c.
			double omegaP = Math.PI * (fpa + fpb) / fs;
			double c = Math.Sin(2d * omegaP) / (Math.Sin(2 * Math.PI * fpa / fs) + Math.Sin(2 * Math.PI * fpb / fs));
			double D = 0.5 * (fs / Math.PI) * Math.Acos(c);

			double h = Math.Pow(Math.Abs((c - Math.Cos(2 * Math.PI * fpb / fs)) / Math.Sin(2 * Math.PI * fpb / fs)), s);
			double el1 = (c - Math.Cos(2 * Math.PI * fsa / fs)) / Math.Sin(2 * Math.PI * fsa / fs);
			el1 = Math.Pow(el1, s);
			double el2 = (c - Math.Cos(2 * Math.PI * fsb / fs)) / Math.Sin(2 * Math.PI * fsb / fs);
			el2 = Math.Pow(el2, s);
			double el = Math.Min(Math.Abs(el1), Math.Abs(el2));

			double ek = Math.Sqrt(Math.Pow(10, Apass / 10) - 1);
			double ek1 = Math.Sqrt(Math.Pow(10, Astop / 10) - 1);
			double N = Math.Log(ek1 / ek) / Math.Log(el / h);
			// The order is rounded up. N = 3.2 gives n = 4, n1 = 0 and n2 = 2, so two
			// 5-coefficient sections and no 3-coefficient one; n = 5 adds the 3-coefficient
			// section.
			int n = (int)Math.Ceiling(N);
			int n1 = n % 2;

			int n2 = (n - n1) / 2; // количество биквадов (секций второго порядка)

			double e = h * Math.Pow(ek, -1d / n);
			double e1 = Math.Pow(e, s);

			// Astop now holds the attenuation reached at order n and goes into p[10]; the caller's
			// value is unaffected because it was passed by value.
			Astop = 10 * Math.Log10(1 + Math.Pow(el / e, 2 * n));
			double aupper = (fs / Math.PI) * Math.Atan((Math.Sqrt(e1 * e1 - c * c + 1) - e1) / (c + 1)); // нижняя граница
			double alower = (fs / Math.PI) * Math.Atan((Math.Sqrt(e1 * e1 - c * c + 1) + e1) / (c + 1)); // верхняя граница

			p = new double[] { h, el, el1, el2, c, D, ek, ek1, N, n, Astop, e, aupper, alower };

			List<double[]> alist = new List<double[]>();
			List<double[]> blist = new List<double[]>();

			if (n1 == 1) {
				double K = e / (1 + e);
				double B1 = -2 * c / (1 + e1);
				double C = (1 - e1) / (1 + e1);

				alist.Add(new double[] { 1, B1, C });
				// With s = 1 this numerator is {1, 0, −1}; with s = −1 it is {1, −2c, 1}.
				double[] bTMP = new double[] { 1, (s - 1) * c, -s };

				blist.Add(bTMP.Select((x) => x * K).ToArray());
			}

			for (int k = 1; k <= n2; ++k) {
				// For n = 4, fi is 5π/8 when k = 1 and 7π/8 when k = 2.
				double fi = Math.PI * (n - 1 + 2 * k) / (2 * n);

				double Y = 1 - 2 * e1 * Math.Cos(fi) + e1 * e1;
				double K = e * e / (1 - 2 * e * Math.Cos(fi) + e * e);
				double B2 = 4 * c * (e1 * Math.Cos(fi) - 1) / Y;
				double B3 = 2 * (2 * c * c + 1 - e1 * e1) / Y;
				double B4 = -4 * c * (e1 * Math.Cos(fi) + 1) / Y;
				double C1 = (1 + 2 * e1 * Math.Cos(fi) + e1 * e1) / Y;

				alist.Add(new double[] { 1, B2, B3, B4, C1 });
				double[] bTMP = MultPoly(new double[] { 1, (s - 1) * c, -s }, new double[] { 1, (s - 1) * c, -s });

				blist.Add(bTMP.Select((x) => x * K).ToArray());
			}

			a = alist.ToArray();
			b = blist.ToArray();
		}

		/// <summary>
		/// Метод для разработки полосно-пропускающего полинома
		/// </summary>
		public static double[] Design(double s, double fs, double fpa, double fpb, double fsa, double fsb, double Apass, double Astop)
		{
			Design(s, fs, fpa, fpb, fsa, fsb, Apass, Astop, out var a, out var b, out var _);
			return ConvertToSingleSection(a, b);
		}

		/// <summary>
		/// Each b[i] has as many coefficients as a[i] (3 or 5), so the result is the numerator
		/// followed by a denominator of equal length. Both arrays need at least one section,
		/// because element 0 is read unchecked.
		/// </summary>
		public static double[] ConvertToSingleSection(double[][] a, double[][] b) {
			double[] nom = b[0];

			for (int i = 1; i < b.Length; ++i) {
				nom = MultPoly(nom, b[i]);
			}

			double[] den = a[0];

			for (int i = 1; i < a.Length; ++i) {
				den = MultPoly(den, a[i]);
			}

			return nom.Concat(den).ToArray();
		}

		/// <summary>
		/// Ф-я перемножения полиномов
		/// </summary>
		private static double[] MultPoly(double[] a, double[] b) {
			// Polynomial convolution of length a + b − 1; for example, {1, 0, −1} × {1, 0, −1} =
			// {1, 0, −2, 0, 1}.
			double[] c = new double[a.Length + b.Length - 1];

			for (int i = 0; i < c.Length; ++i) {
				c[i] = 0;
				for (int j = 0; j <= i; ++j) {
					if (j < a.Length && (i - j) < b.Length) {
						c[i] += a[j] * b[i - j];
					}
				}
			}

			return c;
		}
	}
}
