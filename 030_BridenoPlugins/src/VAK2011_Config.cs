/*
 * Plugin settings holding raw shift, length and gain codes, plus point counts derived from the
 * shift and length codes.
 */
namespace Brideno.Plugins
{
    public class VAK2011_Config : PluginConfig
    {
        private int shift;
        public int Shift
        {
            get { return this.shift; }
            set
            {
                this.shift = value;
            }
        }

        private int length;
        public int Length
        {
            get { return this.length; }
            set
            {
                this.length = value;
            }
        }

        private int gain;
        public int Gain
        {
            get { return this.gain; }
            set
            {
                this.gain = value;
            }
        }

        /// <summary>
        /// Длина сигнала в точках
        /// </summary>
        public int LengthOneWavePts
        {
            // For example, Length 3 gives (384 + 128) / 2 = 256 and Length 0 gives 64; for
            // non-negative codes the sum is a multiple of 128, so the division is exact.
            get { return (Length * 128 + 128)/2; }
        }
        
        /// <summary>
        /// Смещение сигнала в точках
        /// </summary>
        public int ShiftPts
        {
            // For example, Shift 2 gives 48 points, and Shift 0 still gives 16.
            get { return Shift * 16 + 16; }
        }
    }
}
