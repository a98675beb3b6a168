/*
 * Finds a peak position by fitting a model function to the spectrum in two passes. The first pass
 * fits the requested channel range, with bounds and a start point from the model. The second
 * refits without bounds on a window of about ten channels around the first result, starting from
 * its parameters. Invalid input or a fitting exception gives NaN instead of an exception.
 */
using System;
using System.Linq;
using CenterSpace.NMath.Analysis;
using CenterSpace.NMath.Core;


namespace BeldeDor.MathLib
{
    internal class PeakDetectorWithFitterAlgorithm
        : SpectrumPeakDetectorBase
    {
        private ModelFunction function;

        public PeakDetectorWithFitterAlgorithm(
            Func<double[], double[]> transform, 
            ModelFunction modelFunction)
            :base(transform)
        {
            this.function = modelFunction ?? throw new ArgumentNullException("modelFunction");
        }
        protected override double
        DetectImpl(double[] spectrum, int left, int right, bool rightToLeft)
        {
            // Out-of-range ends are clamped, so right acts as an exclusive end and may equal
            // spectrum.Length.
            if (spectrum == null)
                return Double.NaN;

            if (left < 0)
                left = 0;

            if (right > spectrum.Length)
                right = spectrum.Length;

            if (!IsValid(spectrum, left, right))
                return Double.NaN;

            double[] subSpectrum = GetSubSpectrum(spectrum, left, right);

            // Prepare data for fitting
            DoubleVector x = new DoubleVector(subSpectrum.Length);
            // x holds absolute channel numbers, so fitted positions are in the same units as left
            // and right.
            for (int i = 0; i < x.Length; i++)
                x[i] = (double)(i + left);

            DoubleVector y = new DoubleVector(subSpectrum);

            // Stage I. Initial fitting            
            double borderOffset = 5;
            DoubleVector start;
            DoubleVector lowerBounds;
            DoubleVector upperBounds;

            // The model sees the whole spectrum and the range, so its bounds and seed also use
            // absolute channels.
            function.GetStartAndConstraints(spectrum, left, right,
                                           rightToLeft, out start,
                                           out lowerBounds,
                                           out upperBounds);

            BoundedOneVariableFunctionFitter<TrustRegionMinimizer> fitter =
                new BoundedOneVariableFunctionFitter<TrustRegionMinimizer>(function);
            fitter.Minimizer.SetAllTolerances(1e-14);
            DoubleVector result = null;
            try
            {
                result =
                    fitter.Fit(x, y, start, lowerBounds, upperBounds);

                // Stage II. Refine fitting                    
                double approxX = function.GetPeakAbscissa(result);
                // The window spans borderOffset channels on each side, truncated toward zero and
                // clamped; approxX 42.7 gives channels 37 to 46.
                int startSub = Math.Max((int)(approxX - borderOffset), 0);
                int endSub = Math.Min((int)(approxX + borderOffset), spectrum.Length);

                double[] subSpectrum2 = GetSubSpectrum(spectrum, startSub, endSub);

                y = new DoubleVector(subSpectrum2);
                x = new DoubleVector(subSpectrum2.Length);
                for (int i = 0; i < x.Length; i++)
                    x[i] = (double)(i + startSub);

                start = new DoubleVector(result);

                fitter = new BoundedOneVariableFunctionFitter<TrustRegionMinimizer>(function);
                result = fitter.Fit(x, y, start);
            }
            catch (ArgumentException)
            {
                // ArgumentException also covers GaussianModelFunction's NaN check and the range
                // checks in its GetStartAndConstraints.
                return Double.NaN;
            }
            catch (InvalidArgumentException)
            {
                return Double.NaN;
            }
            // Prediction
            return function.GetPeakAbscissa(result);
        }

        private double[] GetSubSpectrum(double[] spectrum,
                                               int start, int end)
        {
            double[] result = new double[end - start];

            Array.Copy(spectrum, start, result, 0, end - start);
            return result;
        }

        private bool IsValid(double[] spectrum, int left, int right)
        {
            // Requires at least one finite value that differs from the first sample, anywhere in
            // the whole array. Constant, empty or wholly non-finite spectra are rejected; the
            // [left, right) range itself is not inspected.
            bool check1 = spectrum.Any(item => item != spectrum.First() &&
                                                !Double.IsNaN(item) &&
                                                !Double.IsInfinity(item));

            bool check2 = left < right;

            return check1 && check2;
        }
    }
}
