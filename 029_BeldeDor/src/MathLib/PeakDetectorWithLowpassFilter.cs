/*
 * Wraps another peak detector and feeds it the spectrum minus a Butterworth-lowpass-filtered copy
 * of itself, so the inner detector sees the spectrum with its slowly varying part taken out. The
 * filter taps come from either a given lowpass specification or a peak width, and are built once
 * in the constructor.
 */
using System;
using System.Linq;
using ipp;

namespace BeldeDor.MathLib
{
    internal class PeakDetectorWithLowpassFilter: SpectrumPeakDetectorBase
    {
        private readonly double[] filterTaps;
        private readonly ISpectrumPeakDetector detector;

        public PeakDetectorWithLowpassFilter(
            Func<double[], double[]> transform, 
            LowpassSpecification filterSpecification,
            ISpectrumPeakDetector detector)
            :base(transform)
        {
            ThrowHelper.ThrowIfNull(filterSpecification, "filterSpecification");
            ThrowHelper.ThrowIfNull(detector, "detector");

            this.detector = detector;
            filterTaps = filterSpecification.GetSuitableFilter(new ButterworthFilterDesigner());
        }

        public PeakDetectorWithLowpassFilter(
            Func<double[], double[]> transform, 
            int peakWidth, 
            ISpectrumPeakDetector detector)
            :base(transform)
        {
            ThrowHelper.ThrowIfNull(detector, "detector");
            ThrowHelper.ThrowIfNonPositive(peakWidth, "peakWidth");

            this.detector = detector;
            this.filterTaps = CreateFilter(peakWidth);
        }

        private double[] CreateFilter(int peakWidth)
        {
            // With sampling rate 1, the passband edge is half a cycle per peak width and the
            // stopband edge one cycle per peak width. peakWidth 10 gives edges 0.05 and 0.1, which
            // ButterworthFilterDesigner turns into order 5.
            double samplingRate = 1.0 / peakWidth;
            double passbandFrequency = 0.5 * samplingRate;
            double stopBandAttenuation = 20.0;
            double passbandAttenuation = 1.0;

            var spec =
            new LowpassSpecification(
                1.0,
                passbandFrequency,
                samplingRate,
                passbandAttenuation,
                stopBandAttenuation);

            return spec.GetSuitableFilter(new ButterworthFilterDesigner());
        }

        protected override double DetectImpl(double[] spectrum, int left, int right, bool rightToLeft)
        {
            double[] backgroundFiltered = ProcessSpectrum(spectrum);

            return detector.Detect(backgroundFiltered, left, right, rightToLeft);
        }

        private double[] ProcessSpectrum(double[] spectrum)
        {
            // The delay line starts filled with the first sample; First throws on an empty
            // spectrum.
            double[] delay = Enumerable.Repeat(spectrum.First(), filterTaps.Length).ToArray();
            IppIIR filter = new IppIIR(filterTaps, delay);

            double[] filtered = filter.Filter(spectrum);

            // Subtracts sample by sample, so the output has the input's length.
            return spectrum.Select((x, index) => x - filtered[index]).ToArray();
        }
    }
}
