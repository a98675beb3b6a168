/*
 * Static helpers for spectra stored as double arrays indexed by channel. They convert from short,
 * scale by a duration, sum channels inside a window, add spectra together, and find a peak channel
 * with a Gaussian peak detector. Every detection method configures the detector identically:
 * Savitzky-Golay smoothing with radius 3 and integral normalization.
 */
using System;
using System.Collections.Generic;
using BeldeDor.MathLib.Sgr;
using CenterSpace.NMath.Core;

namespace BeldeDor {
	internal static class SgrHelpers {
		private const double Eam = 0.059;

		private static readonly Interval K = new ClosedInterval(1.37, 1.57);
		private static readonly Interval U = new ClosedInterval(1.58, 1.95);
		private static readonly Interval Th = new ClosedInterval(2.3, 2.8);

		public static double[] ShortToDouble(short[] array)
		{
			if (array == null)
			{
				throw new ArgumentNullException(nameof(array));
			}

			var result = new double[array.Length];

			// Array.Copy widens each short into a double element by element.
			Array.Copy(array, result, array.Length);

			return result;
		}

		//Нормализация спектра
		//norm - длительность спектра, в секундах
		//Нормализованный спектр измеряется в Бк
		public static double[] NormalizeSpectrum(double[] spectrum, double norm)
		{
			if (spectrum == null)
			{
				throw new ArgumentNullException(nameof(spectrum));
			}

			// Only exactly zero is rejected; a negative norm flips the sign of every channel.
			if (norm == 0)
			{
				throw new ArgumentException(nameof(norm));
			}

			var normedSpctr = new double[spectrum.Length];

			for (int i = 0; i < spectrum.Length; i++)
			{
				normedSpctr[i] = spectrum[i] / norm;
			}

			return normedSpctr;
		}

		//Измерение величины интеграла спектра в заданном окне
		public static double GetValueFromWindow(double[] spectrum, Interval window)
		{
			if (spectrum == null)
			{
				throw new ArgumentNullException(nameof(spectrum));
			}

			if (window == null)
			{
				throw new ArgumentNullException(nameof(window));
			}

			var value = 0.0;
			// The bounds are truncated toward zero and Max is excluded, so the window [10.7, 15.2]
			// sums channels 10 through 14. Bounds are not checked against the spectrum length, so
			// an out-of-range channel throws IndexOutOfRangeException.
			var startChannel = (int)window.Min;
			var endChannel = (int)window.Max;

			for (int ch = startChannel; ch < endChannel; ch++) {
				value += spectrum[ch];
			}

			return value;
		}

		// Суммирование спектра
		public static void Accumulate(double[] source, double[] accumulator)
		{
			if (source == null)
			{
				throw new ArgumentNullException(nameof(source));
			}

			if (accumulator == null)
			{
				throw new ArgumentNullException(nameof(accumulator));
			}

			if (accumulator.Length != source.Length)
			{
				throw new ArgumentException("accumulator.Length == source.Length");
			}

			// Adds in place: accumulator changes and source does not.
			for (int i = 0; i < source.Length; i++)
			{
				accumulator[i] += source[i];
			}
		}

		// Суммирование набора спектров
		/// <param name="source">
		/// Набор аккумулируемых спектров; в каждом из спектров должно присутсовать одинаковое число каналов-значений
		///</param>
		public static double[] Accumulate(IList<double[]> source)
		{
			if (source == null)
			{
				throw new ArgumentNullException(nameof(source));
			}

			if (source.Count == 0)
			{
				throw new ArgumentException();
			}

			if (source[0] == null)
			{
				throw new ArgumentException();
			}

			// The first spectrum sets the length. An empty list, a null spectrum or a spectrum of
			// a different length throws ArgumentException.
			var result = new double[source[0].Length];

			for (int j = 0; j < source.Count; j++)
			{
				if (source[j] == null || source[j].Length != result.Length)
				{
				    throw new ArgumentException();
				}
				
				for (int i = 0; i < result.Length; i++)
				{
					result[i] += source[j][i];
				}
			}

			return result;
		}

		/// <summary>Детектирование номера канала тория в спектре Thorium Channel Detecton</summary>
		public static double ThoriumChannel(double[] spectrum)
		{
			int minChannel = 60;
			int maxChannel = 120;

			var detector = new SpectrumPeakDetectorGaussian
			{
				FiltrationAlgorithm = FilterType.SavitzkyGolay,
				FilterRadius = 3,
				NormalizationAlgorithm = NormalizationMethod.IntegralNorm,
			};

			// The search covers channels 60 to 120. The guess 90 is passed as the offset 30 from
			// minChannel, and minChannel is added back to the result.
			double initialGuess = (minChannel + maxChannel) / 2.0;

			return detector.GetChannelNumber(
				spectrum,
				minChannel,
				maxChannel,
				initialGuess - minChannel) + minChannel;
		}

		/// <summary>Детектирование номера канала в спектре</summary>
		public static double DetectChannel(double[] spectrum, int start, int end)
		{
			var detector = new SpectrumPeakDetectorGaussian
			{
				FiltrationAlgorithm = FilterType.SavitzkyGolay,
				FilterRadius = 3,
				NormalizationAlgorithm = NormalizationMethod.IntegralNorm,
			};

			double initialGuess = (start + end) / 2.0;

			return detector.GetChannelNumber(
				spectrum,
				start,
				end,
				initialGuess - start) + start;
		}

		/// <summary>Детектирование номера канала в спектре с указанием начального приближения (центра того, что ищем)</summary>
		public static double DetectChannel(double[] spectrum, int start, int end, double initial)
		{
			var detector = new SpectrumPeakDetectorGaussian
			{
				FiltrationAlgorithm = FilterType.SavitzkyGolay,
				FilterRadius = 3,
				NormalizationAlgorithm = NormalizationMethod.IntegralNorm,
			};

			// Here initial goes to the detector unchanged, while start is still added to the
			// result; the other overloads subtract start from their guess first.
			return detector.GetChannelNumber(
				spectrum,
				start,
				end,
				initial) + start;
		}
	}
}
