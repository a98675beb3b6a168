/*
 * Estimates a peak position by least-squares fitting a Gaussian,
 * c/(sigma*sqrt(2pi))*exp(-(x-mu)^2/(2sigma^2)), against channel indices with a bounded
 * trust-region fitter. The first fit covers the whole spectrum, starting from mu = initial, sigma
 * 1 and c 1. A second fit is run on the channels within 5 of the first mu, seeded with the first
 * result. The second mu is returned and all three parameters are kept, so GetApproximatedPoints
 * can sample the curve, which it refuses until a fit has succeeded. A spectrum with no finite
 * value differing from its first element returns NaN. So does a fit that throws ArgumentException
 * or InvalidArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CenterSpace.NMath.Analysis;
using CenterSpace.NMath.Core;

namespace BeldeDor.MathLib.Sgr
{
    internal class SpectrumPeakDetectorGaussian : SpectrumPeakDetectorBase
    {
        public SpectrumPeakDetectorGaussian()
        {
            Ready = false;
        }
        #region SpectrumPeakDetectorBase Members
        private double Mu;
        private double Sigma;
        private double C;
        private bool Ready;
        protected override double Calculate(double[] spectrum, double initial)
        {
            if (spectrum == null || !IsValid(spectrum))
            {
                return Double.NaN;
            }

            DoubleVector x = new DoubleVector(spectrum.Length);

            for (int i = 0; i < x.Length; i++)
            {
                x[i] = i;
            }

            DoubleVector y = new DoubleVector(spectrum);

            double mu0 = initial;
            double sigma0 = 1;
            double c0 = 1;
            double slice = 5.0;
            DoubleVector vec = new DoubleVector(new double[] { mu0, sigma0, c0 });

            Gaussian gaussian = new Gaussian();
            BoundedOneVariableFunctionFitter<TrustRegionMinimizer> fitter = new BoundedOneVariableFunctionFitter<TrustRegionMinimizer>(gaussian);
            // Only this first fitter gets 1e-14 tolerances; the second one, created anew, keeps
            // its minimizer's defaults.
            fitter.Minimizer.SetAllTolerances(1e-14);

            DoubleVector coeffs = null;
            try
            {
                coeffs = fitter.Fit(x, y, vec);

                // The refit window is [mu-5, mu+5) truncated to ints and clipped to the array.
                // Example: mu 20.7 gives start 15 and end 25, so channels 15..24 are used.
                int start = (int)Math.Max((coeffs[0] - slice), 0);
                int end = (int)Math.Min((coeffs[0] + slice), spectrum.Length);
                double[] subSpectrum = GetSubSpectrum(spectrum, start, end);

                y = new DoubleVector(subSpectrum);
                x = new DoubleVector(subSpectrum.Length);
                for (int i = 0; i < x.Length; i++)
                {
                    // Offsetting x by start keeps the second mu in full-spectrum channel units.
                    x[i] = i + start;
                }
                vec = new DoubleVector(coeffs);

                fitter = new BoundedOneVariableFunctionFitter<TrustRegionMinimizer>(gaussian);
                coeffs = fitter.Fit(x, y, vec);
            }
            catch (ArgumentException)
            {
                return double.NaN;
            }
            catch (InvalidArgumentException)
            {
                return double.NaN;
            }
            Mu = coeffs[0];
            Sigma = coeffs[1];
            C = coeffs[2];

            Ready = true;

            return Mu;
        }

        private double[] GetSubSpectrum(double[] spectrum, int start, int end)
        {
            double[] result = new double[end - start];
            for (int i = start; i < end; i++)
            {
                result[i - start] = spectrum[i];
            }
            return result;
        }

        public override KeyValuePair<double, double>[] GetApproximatedPoints(double step)
        {
            if (!Ready)
            {
                throw new InvalidOperationException("data is not ready");
            }

            // Samples x from 0 up to at most 127 in the given step; step 0.5 gives 255 points.
            int count = (int)(127 / step) + 1;
            List<KeyValuePair<double, double>> points = new List<KeyValuePair<double, double>>();
            for (int i = 0; i < count; i++)
            {
                double x = i * step;
                points.Add(new KeyValuePair<double, double>(x, Gaussian.f(x, Mu, Sigma, C)));
            }

            return points.ToArray();
        }

        private bool IsValid(double[] spectrum)
        {
            // True only if some element is finite and differs from the first element. A constant
            // or empty spectrum therefore fails, and Calculate returns NaN without fitting.
            return spectrum.Any(item => (item != spectrum.First() && !double.IsNaN(item) && !double.IsInfinity(item)));
        }

        private class Gaussian : DoubleParameterizedFunction
        {
            public Gaussian() : base(1)
            {
            }

            public static double f(double x, double mu, double sigma, double c)
            {
                double delta = x - mu;
                double result = c / (sigma * Math.Sqrt(2 * Math.PI)) *
                                Math.Exp(-1.0 * (delta * delta) / (2 * sigma * sigma));
                // Turning NaN into ArgumentException lets Calculate's catch report a degenerate
                // fit, such as sigma 0 at x = mu, as NaN.
                if (double.IsNaN(result))
                {
                    throw new ArgumentException("NaN");
                }
                return result;
            }

            public override double Evaluate(DoubleVector p, double x)
            {
                double mu = p[0];
                double sigma = p[1];
                double c = p[2];
                return f(x, mu, sigma, c);
            }

            public override void GradientWithRespectToParams(DoubleVector p, double x, ref DoubleVector grad)
            {
                double mu = p[0];
                double sigma = p[1];
                double c = p[2];
                // Analytic partial derivatives: df/dmu = f*(x-mu)/sigma^2, df/dsigma =
                // f*((x-mu)^2/sigma^2 - 1)/sigma, and df/dc = f evaluated with c = 1.
                grad[0] = f(x, mu, sigma, c) * (x - mu) / (sigma * sigma);
                grad[1] = f(x, mu, sigma, c) * (((x - mu) * (x - mu) / (sigma * sigma)) - 1) / sigma;
                grad[2] = f(x, mu, sigma, 1);
            }
        }

        #endregion
    }
}
