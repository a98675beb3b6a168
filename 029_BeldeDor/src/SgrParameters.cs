/*
 * Tunable settings for Sgr, with defaults. Check, called by the Sgr constructor, tests the fields
 * in a fixed order and reports the first failure. NaN or infinity raises NotFiniteNumberException;
 * out-of-range values raise ArgumentOutOfRangeException.
 */
using BeldeDor.MathLib.Sgr;
using System;

namespace BeldeDor {
	public class SgrParameters {
		public double AmPeriod { get; set; } = 30;

		public bool AmUseDetectorWithLowpassFilter { get; set; }

		/// <summary>Левая (в канальном масштабе) граница</summary>
		public int AmLeftLimiter { get; set; } = 10;
		/// <summary>Правая (в канальном масштабе) граница</summary>
		public int AmRightLimiter { get; set; } = 65;

		public int AmPeakWidth { get; set; } = 15; // детектирующий "фильтр"
		public NormalizationMethod AmNormalization { get; set; } =
			NormalizationMethod.MaxNorm;

		// Нормализовать по максимуму, по интегралу, 
		// нормализовать по архиву(то,что мы нормализовали - по архиву)
		// транскрипция алгоритма - алгоритм преобразования исходных данных 
		// для обработки алгоритмом детектирования

		public FilterType AmFiltration { get; set; } = FilterType.SavitzkyGolay;
		public int AmFilterRadius { get; set; } = 2;

		public double FactorCalibration { get; set; } = 1;
		public double FactorThorium { get; set; } = 0.43;
		public double FactorUranium { get; set; } = 1;
		public double FactorPotassium { get; set; } = 1.99;

		public double VoltagePeriod { get; set; } = 30;
		public double VoltageAmChannel { get; set; } = 24;
		public double VoltageAmChannelDelta { get; set; } = 0.25;

		/// <summary>
		/// The rules are: AmPeriod and VoltagePeriod ≥ 0, with zero allowed. The four factors and
		/// VoltageAmChannel must be strictly positive. VoltageAmChannelDelta, AmPeakWidth and
		/// AmFilterRadius must be ≥ 0. AmLeftLimiter must be strictly below AmRightLimiter, which
		/// the defaults 10 and 65 satisfy. AmUseDetectorWithLowpassFilter, AmNormalization and
		/// AmFiltration are not checked.
		/// </summary>
		internal void Check()
		{
			if (BadNumber(AmPeriod))
			{
				throw new NotFiniteNumberException(nameof(AmPeriod));
			}

			// The finiteness test must come first. NaN compares false with every number, so the
			// range test alone would let NaN through.
			if (AmPeriod < 0)
			{
				throw new ArgumentOutOfRangeException(nameof(AmPeriod));
			}

			// These are integers, so no finiteness test is needed; equal limits such as 10 and 10
			// are rejected.
			if (AmLeftLimiter >= AmRightLimiter)
			{
				throw new ArgumentOutOfRangeException(nameof(AmLeftLimiter) + " >= " + nameof(AmRightLimiter));
			}

			if (AmPeakWidth < 0)
			{
				throw new ArgumentOutOfRangeException(nameof(AmPeakWidth) + " < 0");
			}

			if (AmFilterRadius < 0)
			{
				throw new ArgumentOutOfRangeException(nameof(AmFilterRadius) + " < 0");
			}

			if (BadNumber(FactorCalibration))
			{
				throw new NotFiniteNumberException(nameof(FactorCalibration));
			}

			if (FactorCalibration <= 0)
			{
				throw new ArgumentOutOfRangeException(nameof(FactorCalibration) + " <= 0");
			}

			if (BadNumber(FactorThorium))
			{
				throw new NotFiniteNumberException(nameof(FactorThorium));
			}

			if (FactorThorium <= 0)
			{
				throw new ArgumentOutOfRangeException(nameof(FactorThorium) + " <= 0");
			}

			if (BadNumber(FactorUranium))
			{
				throw new NotFiniteNumberException(nameof(FactorUranium));
			}

			if (FactorUranium <= 0)
			{
				throw new ArgumentOutOfRangeException(nameof(FactorUranium) + " <= 0");
			}

			if (BadNumber(FactorPotassium))
			{
				throw new NotFiniteNumberException(nameof(FactorPotassium));
			}

			if (FactorPotassium <= 0)
			{
				throw new ArgumentOutOfRangeException(nameof(FactorPotassium) + " <= 0");
			}

			if (BadNumber(VoltagePeriod))
			{
				throw new NotFiniteNumberException(nameof(VoltagePeriod));
			}

			if (VoltagePeriod < 0)
			{
				throw new ArgumentOutOfRangeException(nameof(VoltagePeriod) + " < 0");
			}

			if (BadNumber(VoltageAmChannel))
			{
				throw new NotFiniteNumberException(nameof(VoltageAmChannel));
			}
			if (VoltageAmChannel <= 0)
			{
				throw new ArgumentOutOfRangeException(nameof(VoltageAmChannel) + " <= 0");
			}

			if (BadNumber(VoltageAmChannelDelta))
			{
				throw new NotFiniteNumberException(nameof(VoltageAmChannelDelta));
			}
			if (VoltageAmChannelDelta < 0)
			{
				throw new ArgumentOutOfRangeException(nameof(VoltageAmChannelDelta) + " < 0");
			}
		}

		/// <summary>
		/// True for NaN, positive infinity and negative infinity.
		/// </summary>
		private static bool BadNumber(double number) =>
			double.IsNaN(number) || double.IsInfinity(number);
	}
}
