using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace TalleTro.Foundation
{
    /// <summary>
    /// One frame of the noise signal: the samples, their full scale and the sampling rate.
    /// Spectrum gives the amplitude spectrum in dB of full scale (0 dB is a full-scale sine).
    /// </summary>
    public class Noise : IEnumerable<short>
    {
        private readonly short[] _samples;
        private double[] _spectrum;

        private Noise(int fullScale, Frequency sampleRate, short[] samples)
        {
            FullScale = fullScale;
            SampleRate = sampleRate;
            _samples = samples;
        }

        public static Noise BuildFrom(int fullScale, Frequency sampleRate, short[] samples)
        {
            if (samples == null)
                throw new ArgumentNullException(nameof(samples));
            return new Noise(fullScale, sampleRate, (short[])samples.Clone());
        }

        public int FullScale { get; }
        public Frequency SampleRate { get; }
        public int Length => _samples.Length;

        /// <summary>
        /// Amplitudes of the frequencies 0 .. rate/2 (Length/2 values), 20*lg of the amplitude to
        /// half the full scale; a zero amplitude is negative infinity.
        /// </summary>
        public IEnumerable<double> Spectrum => _spectrum ?? (_spectrum = CalcSpectrum());

        private double[] CalcSpectrum()
        {
            int n = _samples.Length;
            double mean = n > 0 ? _samples.Average(s => (double)s) : 0;
            var result = new double[n / 2];
            for (int k = 0; k < result.Length; k++)
            {
                double re = 0, im = 0;
                for (int i = 0; i < n; i++)
                {
                    double a = 2 * Math.PI * k * i / n;
                    re += (_samples[i] - mean) * Math.Cos(a);
                    im -= (_samples[i] - mean) * Math.Sin(a);
                }
                double amplitude = 2 * Math.Sqrt(re * re + im * im) / n;
                result[k] = 20 * Math.Log10(amplitude / (FullScale / 2.0));
            }
            return result;
        }

        public IEnumerator<short> GetEnumerator() => ((IEnumerable<short>)_samples).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
