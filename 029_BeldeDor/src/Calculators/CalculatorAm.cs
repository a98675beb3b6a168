/*
 * Finds a peak channel in the low spectrum and writes it to result.AmChannel. Each call adds the
 * spectrum to a bag, using the period as its weight, with the bag's weights limited by AmPeriod.
 * It then sums the spectra the bag holds and scales the sum by its maximum. The scaled spectrum
 * goes either to a Gaussian-fit detector, seeded with the highest channel between the limiters, or
 * to a lowpass-filter peak detector, depending on AmUseDetectorWithLowpassFilter. Init copies the
 * detector settings from SgrParameters and empties the bag; the constructor runs it after both
 * detectors exist.
 */
using System;
using System.Linq;
using BeldeDor.MathLib;
using BeldeDor.MathLib.Sgr;

namespace BeldeDor.Calculators
{
    internal class CalculatorAm : CalculatorBase
    {
        #region CalculatorBase Members

        /// <summary>
        /// Gaussian-fit detector, used when AmUseDetectorWithLowpassFilter is false.
        /// </summary>
        readonly MathLib.Sgr.SpectrumPeakDetectorBase detector;
        readonly ISpectrumPeakDetector peakDetector;
        private readonly LimitedBag<double[]> bag = new LimitedBag<double[]>(0, LimitType.Ceil);

        public CalculatorAm(Calibration calibration, SgrParameters sgrParameters)
            : base(calibration, sgrParameters)
        {
            bag.WeightsLimiter = sgrParameters.AmPeriod;

            detector = new SpectrumPeakDetectorGaussian();

            GaussianModelFunction modelFunction = new GaussianModelFunction();
            PeakDetectorWithFitterAlgorithm peakDetectorWithFitter
                = new PeakDetectorWithFitterAlgorithm(x => x, modelFunction);

            // Alternative detector that wraps the Gaussian fitter behind a lowpass stage sized by
            // AmPeakWidth.
            peakDetector = new PeakDetectorWithLowpassFilter(x => x, sgrParameters.AmPeakWidth, peakDetectorWithFitter);

            Init();
        }

        private void Init()
        {
            detector.NormalizationAlgorithm = sgrParameters.AmNormalization;
            detector.FiltrationAlgorithm = sgrParameters.AmFiltration;
            detector.FilterRadius = sgrParameters.AmFilterRadius;

            bag.Clear();
        }

        public override void Calculate(SgrData inputParameters, SgrResult result)
        {
            base.Calculate(inputParameters, result);

            double period = inputParameters.Period;
            double[] spectrum = inputParameters.LowSpectrum.Values;

            bag.Add(period, spectrum);
            // Summing the bag's retained spectra smooths the position across recent calls instead
            // of using only the newest spectrum.
            spectrum = SgrHelpers.Accumulate(bag.ToArrayThings());
            // Max throws on an empty array, so an empty low spectrum stops here.
            double max = spectrum.Max();
            // An all-zero sum has maximum 0, so 1 is passed instead to avoid a zero scale.
            spectrum = SgrHelpers.NormalizeSpectrum(spectrum, max == 0 ? 1 : max);

            if (!sgrParameters.AmUseDetectorWithLowpassFilter)
            {
                double initial = CalculateInitial(spectrum, sgrParameters.AmLeftLimiter, sgrParameters.AmRightLimiter);
                result.AmChannel = detector.GetChannelNumber(spectrum, initial);
            }
            else
            {
                result.AmChannel = peakDetector.Detect(spectrum,
                    sgrParameters.AmLeftLimiter, sgrParameters.AmRightLimiter, false);
            }
        }

        /// <summary>
        /// Returns the index of the largest value in [left, right), after clamping both limits to
        /// the array, as the detector's starting guess. Example: length 128, left -5, right 200
        /// scans 0..127. A left limit at or past the end is reset to 0. If right is at or below
        /// left, the loop does nothing and left is returned.
        /// </summary>
        private double CalculateInitial(double[] spectrum, int limiterLeft, int limiterRight)
        {
            int realLimiterRight = Math.Min(spectrum.Length, limiterRight);
            int realLimiterLeft = Math.Max(0, limiterLeft);
            if (realLimiterLeft >= spectrum.Length)
            {
                realLimiterLeft = 0;
            }

            int maxChannel = realLimiterLeft;
            double max = spectrum[realLimiterLeft];
            for (int i = realLimiterLeft; (i < realLimiterRight); i++)
            {
                if (spectrum[i] > max)
                {
                    max = spectrum[i];
                    maxChannel = i;
                }
            }

            return maxChannel;
        }

        #endregion
    }
}
