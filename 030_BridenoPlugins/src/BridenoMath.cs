using System;

namespace BridenoMath
{
    /// <summary>
    /// Complex transforms the spectrum plug-ins (SovaS9NoiseBrideno, ZAZ_TSH42) call on a frame's
    /// samples.
    /// </summary>
    public static class Complex
    {
        /// <summary>
        /// In-place radix-2 FFT of 2^m points held as real parts x and imaginary parts y.
        /// dir 1 is the forward transform (e^-i, scaled by 1/n), -1 the inverse.
        /// </summary>
        public static void FFT(int dir, int m, double[] x, double[] y)
        {
            int n = 1 << m;

            // Bit-reversal reordering.
            int j = 0;
            for (int i = 0; i < n - 1; i++)
            {
                if (i < j)
                {
                    double tx = x[i]; x[i] = x[j]; x[j] = tx;
                    double ty = y[i]; y[i] = y[j]; y[j] = ty;
                }
                int k = n >> 1;
                while (k <= j)
                {
                    j -= k;
                    k >>= 1;
                }
                j += k;
            }

            // Butterflies.
            double c1 = -1.0, c2 = 0.0;
            int l2 = 1;
            for (int l = 0; l < m; l++)
            {
                int l1 = l2;
                l2 <<= 1;
                double u1 = 1.0, u2 = 0.0;
                for (int jj = 0; jj < l1; jj++)
                {
                    for (int i = jj; i < n; i += l2)
                    {
                        int i1 = i + l1;
                        double t1 = u1 * x[i1] - u2 * y[i1];
                        double t2 = u1 * y[i1] + u2 * x[i1];
                        x[i1] = x[i] - t1;
                        y[i1] = y[i] - t2;
                        x[i] += t1;
                        y[i] += t2;
                    }
                    double z = u1 * c1 - u2 * c2;
                    u2 = u1 * c2 + u2 * c1;
                    u1 = z;
                }
                c2 = Math.Sqrt((1.0 - c1) / 2.0);
                if (dir == 1)
                    c2 = -c2;
                c1 = Math.Sqrt((1.0 + c1) / 2.0);
            }

            if (dir == 1)
            {
                for (int i = 0; i < n; i++)
                {
                    x[i] /= n;
                    y[i] /= n;
                }
            }
        }
    }
}
