/*
 * Gaussian peak model for NMath curve fitting, with parameters [mean, width, area]. f gives the
 * normalized bell curve scaled by the area, and Evaluate and the analytic gradient feed the
 * fitter. GetStartAndConstraints seeds the mean at the largest sample in the channel range, and
 * the fitted mean is reported as the peak position.
 */
using System;
using CenterSpace.NMath.Core;
using System.Linq;

namespace BeldeDor.MathLib
{
    internal class GaussianModelFunction : ModelFunction
    {
        public GaussianModelFunction()
            : base()
        {
        }

        /// <summary>
        /// c is the area under the curve, not its height; at x = mu with sigma 1 and c 1 the value
        /// is 1/sqrt(2π) ≈ 0.399. A sigma of zero always yields NaN and so an ArgumentException,
        /// which PeakDetectorWithFitterAlgorithm turns into a NaN result.
        /// </summary>
        static public double f(double x, double mu, double sigma, double c)
        {
            double d = x - mu;
            double result = c / (sigma * Math.Sqrt(2.0 * Math.PI)) *
                            Math.Exp(-d * d / (2.0 * sigma * sigma));
            if (Double.IsNaN(result))
                throw new ArgumentException("NaN");
            return result;
        }

        public override double Evaluate(DoubleVector p, double x)
        {
            if (p == null)
                throw new ArgumentNullException("p");

            return f(x, p[0], p[1], p[2]);
        }

        public override void
            GradientWithRespectToParams(DoubleVector p, double x,
                                        ref DoubleVector grad)
        {
            if (p == null)
                throw new ArgumentNullException("p");

            double mean = p[0];
            double width = p[1];
            double ampl = p[2];
            // These are the partial derivatives of f by mean, width and area. The area derivative
            // is f with c set to 1 because f is linear in c.
            grad[0] = f(x, mean, width, ampl) * (x - mean) / (width * width);
            grad[1] = f(x, mean, width, ampl) * ((x - mean) * (x - mean) / (width * width) - 1) / width;
            grad[2] = f(x, mean, width, 1);
        }

        public override void GetStartAndConstraints(
            double[] spectrum, int left,
            int right, bool rightToLeft,
            out DoubleVector start,
            out DoubleVector lowerBounds,
            out DoubleVector upperBounds)
        {
            if (spectrum == null)
                throw new ArgumentNullException("spectrum");

            if (right < 0 || right > spectrum.Length)
                throw new ArgumentException("right");

            if (left < 0 || left > right)
                throw new ArgumentException("left");

            double corner = 0;

            if (rightToLeft)
                corner = CalculateInitialRightToLeft(spectrum, left, right);
            else
                corner = CalculateInitialLeftToRight(spectrum, left, right);

            // The fit starts at the peak channel with unit width and area. The mean is kept within
            // [left, right], the width within [0, spectrum.Length] and the area within [0, largest
            // sample].
            start = new DoubleVector(new double[] { corner, 1, 1 });
            lowerBounds = new DoubleVector(new double[] { left, 0, 0 });
            upperBounds = new DoubleVector(new double[] { right, spectrum.Length, spectrum.Max() });
        }


        public override double GetPeakAbscissa(DoubleVector p)
        {
            return p[0];
        }
    }
}
