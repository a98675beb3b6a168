/*
 * Base for peak model functions fitted with NMath. Subclasses supply the start point and bounds
 * for a fit and say which parameter is the peak position. This class derives the peak height from
 * that position. It also provides index-of-maximum searches, scanning from the left or from the
 * right of the channel range, which subclasses use to seed the fit.
 */
using System;
using System.Linq;
using CenterSpace.NMath.Core;

namespace BeldeDor.MathLib
{
    internal abstract class ModelFunction : DoubleParameterizedFunction
    {
        public ModelFunction()
            : base(1.0)
        {
        }

        public void GetStartAndConstraints(double[] spectrum, int left, int right,
                                        out DoubleVector start,
                                        out DoubleVector lowerBounds,
                                        out DoubleVector upperBounds)
        {
            // Defaults to the left-to-right seed search.
            GetStartAndConstraints(spectrum, left, right, false, out start, 
                            out lowerBounds, out upperBounds);
        }

        public abstract void
        GetStartAndConstraints(double[] spectrum, int left, int right,
                          bool rightToLeft,
                          out DoubleVector start,
                          out DoubleVector lowerBounds,
                          out DoubleVector upperBounds);


        public virtual double GetPeakOrdinate(DoubleVector p)
        {
            // The height comes from evaluating the model at its own peak position; for the
            // Gaussian model that is c/(sigma·sqrt(2π)).
            double peakX = GetPeakAbscissa(p);                            
            return Evaluate(p, peakX);
        }

        /// <summary>
        /// Same search as CalculateInitialLeftToRight, exposed statically so it needs no model
        /// instance.
        /// </summary>
        public static double GetMaximum(double[] spectrum, int left, int right)
        {
            if (spectrum == null)
                throw new ArgumentNullException("spectrum");

            if (left > right)
                throw new ArgumentException("left > right");

            // Clamps the range to valid indices; a 100-sample spectrum with left -5 and right 120
            // is clamped to 0 and 99.
            int rightEdge = Math.Min(spectrum.Length - 1, right);
            int leftEdge = Math.Max(0, left);

            if (leftEdge > spectrum.Length)
                leftEdge = 0;

            // Returns the channel index, not the sample value; strict > keeps the first of several
            // equal maxima.
            int maxChannel = leftEdge;
            double max = spectrum[leftEdge];

            for (int i = leftEdge; i < rightEdge; i++)
            {
                if (spectrum[i] > max)
                {
                    max = spectrum[i];
                    maxChannel = i;
                }
            }

            return maxChannel;
        }

        public abstract double GetPeakAbscissa(DoubleVector p);

        /// <summary>
        /// Calculates initial abscissa for start left to right search
        /// </summary>
        protected virtual double
        CalculateInitialLeftToRight(double[] spectrum, int left, int right)
        {
            if (spectrum == null)
                throw new ArgumentNullException("spectrum");

            if (left > right)
                throw new ArgumentException("left > right");

            int rightEdge = Math.Min(spectrum.Length - 1, right);
            int leftEdge = Math.Max(0, left);

            if (leftEdge > spectrum.Length)
                leftEdge = 0;

            // Scanning upward with strict > lets the leftmost of several equal maxima win; for
            // example [1, 5, 5, 2] gives index 1.
            int maxChannel = leftEdge;
            double max = spectrum[leftEdge];

            for (int i = leftEdge; i < rightEdge; i++)
            {
                if (spectrum[i] > max)
                {
                    max = spectrum[i];
                    maxChannel = i;
                }
            }

            return maxChannel;
        }

        /// <summary>
        /// Calculates initial abscissa for start from right to left
        /// </summary>
        protected virtual double
        CalculateInitialRightToLeft(double[] spectrum, int left, int right)
        {
            if (spectrum == null)
                throw new ArgumentNullException("spectrum");

            if (left > right)
                throw new ArgumentException("left > right");

            int rightEdge = Math.Min(spectrum.Length - 1, right);
            int leftEdge = Math.Max(0, left);

            if (leftEdge > spectrum.Length)
                leftEdge = 0;

            // Scanning downward with strict > lets the rightmost of several equal maxima win
            // instead, so [1, 5, 5, 2] gives index 2.
            int maxChannel = rightEdge;
            double max = spectrum[rightEdge];

            for (int i = rightEdge; i > leftEdge; i--)
            {
                if (spectrum[i] > max)
                {
                    max = spectrum[i];
                    maxChannel = i;
                }
            }

            return maxChannel;
        }
    }
}
