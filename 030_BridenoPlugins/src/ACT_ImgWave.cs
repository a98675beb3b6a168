/*
 * Unpacks sixteen interleaved sample pairs from a raw ushort buffer and finds the peak among them.
 * The constructor stores each pair's time in T and its 2048-centred amplitude in A, and keeps the
 * largest amplitude together with its time and pair position.
 */
namespace Brideno.Plugins
{
    public class ACT_ImgWave
    {
        private double _maxA;

        public double MaxA
        {
            get { return _maxA; }
            set { _maxA = value; }
        }

        private double _maxT;

        public double MaxT
        {
            get { return _maxT; }
            set { _maxT = value; }
        }

        private int _maxA_Index;

        public int MaxA_Index
        {
            get { return _maxA_Index; }
            set { _maxA_Index = value; }
        }

        private double[] _t = new double[16];

        public double[] T
        {
            get { return _t; }
            set { _t = value; }
        }

        private double[] _a = new double[16];

        public double[] A
        {
            get { return _a; }
            set { _a = value; }
        }

        public ACT_ImgWave(ushort[] d, int index)
        {
            int i;
            double tmp;
            double tmp2;

            this.MaxA = double.MinValue;

            // Needs at least 33 elements from index onward; otherwise A and T stay zero, MaxA
            // stays double.MinValue, and MaxT and MaxA_Index stay 0.
            if ((index + 32) < d.Length)
            {
                for (i = 0; i < 16; i++)
                {
                    tmp = d[index + (i * 2) + 1];

                    // Even slots hold the amplitude offset by 2048, so a raw 2100 becomes 52.
                    tmp2 = d[index + (i * 2)] - 2048;

                    this.T[i] = tmp;
                    this.A[i] = tmp2;

                    // The strict comparison keeps the first position when amplitudes tie.
                    if (tmp2 > this.MaxA)
                    {
                        this.MaxT = tmp;
                        this.MaxA = tmp2;
                        this.MaxA_Index = i;
                    }
                }
            }
        }
    }
}
