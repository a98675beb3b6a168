/*
 * Runs butterfly passes over dim*dim value pairs held in A and B and reports statistics on their
 * magnitudes. The constructor copies the input, takes dim from its rank argument and sets the
 * field rank to log2 of dim truncated to an int. It then calls off, which seeds A and B through
 * StuffBit, combines pairs in passes of doubling width, records Max, Min, Avg and RealAvg, and
 * calls diw. Finally the constructor fills trans with four times the squared magnitudes, which
 * GetTransformedData returns.
 */
#pragma warning disable
using System;

namespace Brideno.Plugins
{
    public partial class FFT
    {
        public double[] A;
        public double[] B;
        ushort[] cube;
        ushort[] trans;
        int dim = 0;
        int rank = 0;
        int n = 0;

        public ushort Avg { get; private set; }
        public ushort Max { get; private set; }
        public ushort Min { get; private set; }
        public double Deviation { get; private set; }


        public double[] RealResult;
        public double RealMin;
        public double RealMax;

        /// <summary>
        /// data needs at least rank*rank elements, because the arrays are sized from data.Length
        /// but indexed up to dim*dim - 1.
        /// </summary>
        public FFT(ushort[] data, int rank)
        {
            // Max starts at 0 and Min at 0xFFF; off moves them, and Min stays 0xFFF if no scaled
            // magnitude falls below it.
            Min = 0xFFF;
            cube = new ushort[data.Length];
            trans = new ushort[data.Length];
            Array.Copy(data, cube, data.Length);
            A = new double[cube.Length];
            B = new double[cube.Length];

            dim = rank;
            this.rank = (int)Math.Log(dim, 2);

            off();

            for (int i = 0; i < dim * dim; i++)
            {
                // In an unchecked context the int-to-ushort cast wraps values above 65535 modulo
                // 65536.
                trans[i] = (ushort)(int)((A[i] * A[i] + B[i] * B[i]) * 4);
            }


            trans = GetTransformedData();
        }

        public double RealAvg { get; private set; }

        void off()
        {
            int k, j, index;
            int istep, jstep;
            int mmax;
            double[] sinus = new double[dim];
            double[] cosinus = new double[dim];
            k = 0;
            for (int i = dim * dim; i > 0; i--)
            {
                jstep = 1 << rank;
                istep = 1 << (rank + 1);
                j = k;
                // C# remainders keep the dividend's sign, so StuffBit 0 gives -1, StuffBit 2 gives
                // 1, and any odd value gives 0.
                B[j] = (double)((StuffBit(k) * StuffBit(k) - 1) % 2);
                for (int I = 0; I < rank; I++)
                {
                    jstep >>= 1;
                    istep >>= 1;
                    /*k odd*/
                    if ((((k >> I) ^ 1) % 2) == 1)
                    {
                        index = j + jstep;
                        A[index] = B[j];
                        B[index] = B[j] * G(dim, k);
                    }
                    /*else*/
                    else
                    {
                        index = j + jstep + dim;
                        A[index] = B[j];
                        B[index] = B[j] * xO(dim, k);
                    }
                    B[j] = A[j];
                }
                k++;
            }
            n = dim * dim;
            mmax = 1;
            // mmax runs 1, 2, 4, … while below n, and each pass pairs i with i + mmax in blocks of
            // 2*mmax. A[j] and B[j] are derived from the already-updated A[i] and B[i], so the
            // update order matters.
            while (n > mmax)
            {
                istep = mmax << 1;
                appG(dim, mmax, sinus, cosinus);
                for (int m = 0; m < mmax; m++)
                {
                    for (int i = m; i < n; i = i + istep)
                    {
                        j = i + mmax;
                        A[i] = A[i] + A[j] * cosinus[m] + B[j] * sinus[m];
                        B[i] = B[i] - A[j] * sinus[m] + B[j] * cosinus[m];
                        A[j] = 2 * A[i] - A[j];
                        B[j] = 2 * B[i] - B[j];
                    }
                }
                mmax = istep;
            }
            double sum = 0;
            for (int i = 0; i < n; i++)
            {
                // Max and Min are taken on magnitude * 4, but Avg is the mean of the plain
                // magnitude.
                ushort val = (ushort)(int)(Math.Sqrt(A[i] * A[i] + B[i] * B[i]) * 4);
                if (val > Max)
                    Max = val;
                if(val < Min)
                    Min = val;
                // The running sum is kept in a double so it does not wrap.
                sum += Math.Sqrt(A[i] * A[i] + B[i] * B[i]);
            }

            // For n = 64 the divisor is 64.
            Avg = (ushort)(sum / n);

            // Magnitudes are truncated to whole numbers and compared with Avg; for n = 1 the
            // divisor n - 1 is 0 and RealAvg becomes NaN.
            for (int i = 0; i < n; i++)
            {
                double val = (ushort)(Math.Sqrt(A[i] * A[i] + B[i] * B[i]));
                RealAvg += (Avg- val) * (Avg - val);
            }

            RealAvg = Math.Sqrt(RealAvg / (n - 1));

            diw(n);
        }

        public ushort[] GetTransformedData()
        {
            return trans;
        }

        /// <summary>
        /// The lowest bit of a goes to bit 2*rank - 1, and bits 1 to rank - 1 follow in reversed
        /// order. With rank 3, a = 1 gives 32, a = 2 gives 2 and a = 4 gives 1.
        /// </summary>
        double StuffBit(int a)
        {
            int r;
            if (a % 2 == 0)
                r = 0;
            else
                r = 1 << rank;
            for (int i = 0; i < rank - 1; i++)
            {
                r = r << 1;
                if (((a >> (i + 1)) % 2) == 1)
                    r++;
            }
            return (double)(r);
        }

        /// <summary>
        /// The negating exchange at c*dim + b and c*dim + a undoes itself when it is done twice.
        /// </summary>
        void eMC()
        {
            for (int a = 0; a < dim; a++)
                for (int b = 0; b < a; b++)
                {
                    double tX = A[a];
                    A[a] = A[b];
                    A[b] = tX;
                    tX = B[a];
                    B[a] = B[b];
                    B[b] = tX;
                }
            for (int a = 0; a < dim; a++)
                for (int aa = 0; aa < dim; aa++)
                    for (int b = 0; b < a; b++)
                        for (int c = 0; c < a; c++)
                        {
                            double tX = A[c * dim + b];
                            A[c * dim + b] = -A[c * dim + a];
                            A[c * dim + a] = -tX;
                            tX = B[c * dim + b];
                            B[c * dim + b] = -B[c * dim + a];
                            B[c * dim + a] = -tX;
                        }
        }

        /// <summary>
        /// dA and dB start equal, so the first step always sees an XOR of 0, adds 1 to somB and
        /// subtracts 1 from dA.
        /// </summary>
        double UDQ(int a)
        {
            double somA = 0, somB = 0;
            double r11;
            int num = (int)(Math.Pow(2, rank + 1));
            int dA = (int)(255 << rank);
            int dB = (int)(255 << rank);
            for (int i = 0; i < rank; i++)
            {
                r11 = ((a & dA) ^ (a & dB)) * num;
                if ((int)r11 == 1)
                {
                    somA = somA + Math.Pow(2, i);
                    dB = dB - (int)(Math.Pow(2, i));
                    a = a - (int)(Math.Pow(2, i) * 2);
                }
                else
                {
                    somB = somB + Math.Pow(2, i);
                    dA = dA - (int)(Math.Pow(2, i));
                }
                num = (num >> 1);
            }
            VE(somA);
            return (somA / 2 + somB / 2);
        }

        /// <summary>
        /// An integer a is a whole number of turns, so the result is 1 up to rounding.
        /// </summary>
        double G9V(int a)
        {
            double c;
            c = 2.0 * Math.PI * a;
            return Math.Cos(c);
        }
    }
}
#pragma warning restore
