/*
 * Prepares a spectrum for a channel-finding algorithm in a subclass. GetChannelNumber normalizes a
 * copy by the chosen method, smooths it with the chosen filter and radius, keeps the result in
 * ModifiedSpectrum and passes it to Calculate. The three settings are read on every call, so they
 * must be set beforehand. GetModifiedSpactrum later reports the array from the most recent call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CenterSpace.NMath.Core;

namespace BeldeDor.MathLib.Sgr
{
    internal abstract class SpectrumPeakDetectorBase
    {
        /// <summary>
        /// Logarithm uses this floor in place of zero or negative samples, so those map to
        /// log10(0.01) = -2.
        /// </summary>
        private const double minValue = 1E-2;

        private int filterRadius;
        /// <summary>
        /// Null until the first GetChannelNumber call; each later call replaces it.
        /// </summary>
        private double[] ModifiedSpectrum;

        protected abstract double Calculate(double[] spectrum, double initial);

        #region Properties

        public NormalizationMethod NormalizationAlgorithm { get; set; }
        public FilterType FiltrationAlgorithm { get; set; }
        public int FilterRadius
        {
            get { return filterRadius; }
            set
            {
                // Zero is accepted; only negative radii are rejected.
                if (value < 0)
                    throw new ArgumentException("Filter radius must be positive");
                filterRadius = value;
            }
        }

        #endregion

        public double GetChannelNumber(double[] spectrum, double initial)
        {
            if (spectrum == null)
                throw new ArgumentNullException("spectrum");

            // Every normalization and filtration branch returns a new array, so the caller's
            // spectrum is left unchanged.
            ModifiedSpectrum = Normalization(spectrum, NormalizationAlgorithm);
            ModifiedSpectrum = Filtration(ModifiedSpectrum, FilterRadius, FiltrationAlgorithm);

            return Calculate(ModifiedSpectrum, initial);
        }

        public double GetChannelNumber(double[] spectrum)
        {
            if (spectrum == null)
                throw new ArgumentNullException("spectrum");

            return GetChannelNumber(spectrum, 30.0);
        }

        public double GetChannelNumber(double[] spectrum, int startIndex, int endIndex, double initial)
        {
            if (spectrum == null)
                throw new ArgumentNullException("spectrum");

            if (startIndex < 0 || endIndex > spectrum.Length)
                throw new ArgumentOutOfRangeException();
            if (startIndex > endIndex)
                throw new ArgumentException();

            // Copies the half-open range [startIndex, endIndex), so Calculate works on the slice
            // alone and positions in it count from startIndex as 0. Equal indices give an empty
            // slice.
            double[] source = new double[endIndex - startIndex];

            int index = startIndex;
            int count = 0;

            while (index < endIndex)
            {
                source[count] = spectrum[index];
                index++;
                count++;
            }

            return GetChannelNumber(source, initial);
        }

        public abstract KeyValuePair<double, double>[] GetApproximatedPoints(double step);


        public virtual KeyValuePair<double, double>[] GetModifiedSpactrum()
        {
            if (ModifiedSpectrum == null)
                return null;

            KeyValuePair<double, double>[] modifiedSpectrum = 
                new KeyValuePair<double, double>[ModifiedSpectrum.Length];

            // Pairs each value with its index in the array last passed to Calculate.
            for (int i = 0; i < ModifiedSpectrum.Length; i++)
                modifiedSpectrum[i] = new KeyValuePair<double, double>(i, ModifiedSpectrum[i]);

            return modifiedSpectrum;
        }

        #region operations

        private double[] Normalization(double[] source, NormalizationMethod method)
        {
            switch (method)
            {
                case NormalizationMethod.None:
                    {
                        // None and unrecognized values fall back to a plain copy.
                        return (double[])source.Clone();
                    }
                case NormalizationMethod.IntegralNorm:
                    {
                        return IntegralNormalize(source);
                    }
                case NormalizationMethod.MaxNorm:
                    {
                        return MaxNormalize(source);
                    }
                case NormalizationMethod.Logarithm:
                    {
                        return Logarithm(source);
                    }
                default:
                    {
                        return (double[])source.Clone();
                    }
            }
        }

        private double[] Logarithm(double[] source)
        {
            double[] result = new double[source.Length];

            for (int i = 0; i < source.Length; i++)
            {
                // For example, [100, 0, -3] becomes [2, -2, -2].
                if (source[i] > 0)
                    result[i] = Math.Log10(source[i]);
                else
                    result[i] = Math.Log10(minValue);
            }

            return result;
        }

        private double[] IntegralNormalize(double[] source)
        {
            double[] result = new double[source.Length];

            // Dividing by the total makes the values sum to 1, so [1, 3] becomes [0.25, 0.75]; a
            // zero total gives infinite or NaN values.
            double sum = source.Sum();
            for (int j = 0; j < source.Length; j++)
                result[j] = source[j] / sum;

            return result;
        }

        private double[] MaxNormalize(double[] source)
        {

            double[] result = new double[source.Length];

            // Dividing by the largest value turns [2, 4] into [0.5, 1]; Max throws on an empty
            // array.
            double maxValue = source.Max();
            for (int j = 0; j < source.Length; j++)
                result[j] = source[j] / maxValue;
            
            return result;
        }

        private double[] Filtration(double[] source, int radius, FilterType method)
        {
            switch (method)
            {
                case FilterType.None:
                    {
                        return (double[])source.Clone();
                    }
                case FilterType.MovingAverage:
                    {
                        return MovingAverageFilter(source, radius);
                    }
                case FilterType.SavitzkyGolay:
                    {
                        // Degree is half the radius by integer division: radius 5 gives a
                        // quadratic fit over 11 points, and radius 1 gives degree 0.
                        return SavitzkyGolayFilter(source, radius, radius / 2);
                    }
                default:
                    {
                        return (double[])source.Clone();
                    }
            }
        }

        private double[] MovingAverageFilter(double[] source, int radius)
        {
            // The window takes radius samples on each side of the current one, all weighted
            // equally.
            DoubleVector mac = MovingWindowFilter.MovingAverageCoefficients(radius, radius);

            MovingWindowFilter mwf = new MovingWindowFilter(radius, radius, mac);
            DoubleVector filtered = mwf.Filter(new DoubleVector(source));

            return filtered.ToArray();
        }

        private double[] SavitzkyGolayFilter(double[] source, int radius, int degree)
        {
            DoubleVector sgc = MovingWindowFilter.SavitzkyGolayCoefficients(radius, radius, degree);
            MovingWindowFilter mwf = new MovingWindowFilter(radius, radius, sgc);

            DoubleVector filtered = mwf.Filter(new DoubleVector(source));

            return filtered.ToArray();
        }

        protected double[] Integrate(double[] source)
        {
            double[] result = new double[source.Length];

            // Recomputes the running sum from the start for each position, so the cost grows with
            // the square of the length; [1, 2, 3] gives [1, 3, 6].
            for (int i = 0; i < source.Length; i++)
            {
                double acc = 0;
                for (int j = 0; j <= i; j++)
                    acc += source[j];
                result[i] = acc;
            }

            return result;
        }
        #endregion
    }
}
