/*
 * Base for peak detectors. Every Detect call first runs the spectrum through the transform given
 * at construction, then lets the subclass search the channel range in the requested direction.
 */
using System;

namespace BeldeDor.MathLib
{
    internal abstract class SpectrumPeakDetectorBase : ISpectrumPeakDetector
    {
        private Func<double[], double[]> Transform;

        protected abstract double DetectImpl(double[] spectrum, int left, int right,
                       bool rightToLeft);

        protected SpectrumPeakDetectorBase(Func<double[], double[]> transform)
        {
            this.Transform = transform ?? throw new ArgumentNullException("transform");
        }

        public double
        Detect(double[] spectrum, int left, int right, bool rightToLeft)
        {
            return DetectImpl(Transform(spectrum), left, right, rightToLeft);
        }

        public double Detect(double[] spectrum)
        {
            // Covers the whole spectrum, with right as an exclusive end, searching left to right.
            return Detect(spectrum, 0, spectrum.Length, false);
        }
    }
}
