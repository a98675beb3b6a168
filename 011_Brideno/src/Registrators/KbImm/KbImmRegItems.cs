/*
 * Fills a ushort buffer with simulated channel values, one item class per pattern: a wrapping
 * counter, a random value, a sine wave and a linear ramp. Each item uses 1-based channel numbers,
 * so channel N is written to data[N-1]. Channels that fall outside the buffer are left unwritten.
 * Only the counter keeps state between SetData calls; the sine and ramp items rebuild their values
 * from their properties on every call. ToString gives a short label that includes the item's
 * channel range.
 */
using System;

namespace Brideno.Registrators.KbImm
{
    public class KbImmCounterItem : KbImmItem
    {
        private int chNum;
        private int max;
        /// <summary>
        /// Next value to write; it starts at 0 and advances by one on every SetData call.
        /// </summary>
        private int controlData;

        public int ChNum { get { return chNum; } set { chNum = value; } }
        public int Max { get { return max; } set { max = value; } }
        public override int MaxChNum { get { return ChNum; } }

        /// <summary>
        /// установить значения данных
        /// </summary>
        /// <param name="data">данные для установки</param>
        public override void SetData(ushort[] data)
        {
            // Writes only when the 1-based ChNum fits the buffer, but the counter still advances
            // when nothing is written.
            if ((data.Length >= ChNum) && (ChNum > 0))
                data[ChNum - 1] = (ushort)controlData;

            controlData++;

            // The written values cycle from 0 to Max inclusive; with Max = 3 the sequence is 0, 1,
            // 2, 3, 0.
            if (controlData > Max)
                controlData = 0;
        }

        public override string ToString()
        {
            return string.Format("Control {0}", ChNum);
        }
    }

    public class KbImmRandomItem : KbImmItem
    {
        private Random random = new Random();
        private int chNum;
        private int min;
        private int max;

        public int ChNum { get { return chNum; } set { chNum = value; } }
        public int Min { get { return min; } set { min = value; } }
        public int Max { get { return max; } set { max = value; } }

        public override int MaxChNum { get { return ChNum; } }

        /// <summary>
        /// установить значения данных
        /// </summary>
        /// <param name="data">данные для установки</param>
        public override void SetData(ushort[] data)
        {
            int val;

            // Random.Next(n) returns 0..n-1, so with Min = 10 and Max = 20 the value lies in
            // 10..19.
            val = random.Next(Max - Min) + Min;

            if (data.Length <= ChNum)
                return;

            if (ChNum <= 0)
                return;

            // ChNum is 1-based, so channel 1 goes to data[0].
            data[ChNum - 1] = (ushort)val;
        }

        public override string ToString()
        {
            return string.Format("Random {0} {1}-{2}", ChNum, Min, Max); ;
        }
    }

    public class KbImmSinusItem : KbImmItem
    {
        private int startChNum;
        private int count;
        /// <summary>
        /// Number of channels per sine period; the default 32 makes channels StartChNum and
        /// StartChNum+32 fall at the same point of the wave.
        /// </summary>
        private int phase;
        private int ampInc;
        private int amp;

        public int StartChNum { get { return startChNum; } set {startChNum = value; } }
        public int Count { get { return count; } set { count = value; } }
        public int Phase { get { return phase; } set { phase = value; } }
        public int AmpInc { get { return ampInc; } set { ampInc = value; } }
        public int Amp { get { return amp; } set { amp = value; } }

        /// <summary>
        /// Equals one more than the last written channel, StartChNum + Count - 1.
        /// </summary>
        public override int MaxChNum { get { return StartChNum + Count; } }

        public KbImmSinusItem()
        {
            Count = 1024;
            Phase = 32;
            AmpInc = 1;
            Amp = 0x1000;
        }

        /// <summary>
        /// установить значения данных
        /// </summary>
        /// <param name="data">данные для установки</param>
        public override void SetData(ushort[] data)
        {
            double amp;
            int i;
            double val;
            int chNum;

            // Amplitude restarts from Amp on each call, so every call yields the same wave.
            amp = Amp;

            for (i = 0; i < Count; i++)
            {
                chNum = StartChNum + i - 1;

                // Incremented before the first sample, so sample 0 uses Amp + AmpInc and sample i
                // uses Amp + (i+1)*AmpInc.
                amp += AmpInc;
                val = Math.Sin(i * 2 * Math.PI / Phase) * amp;

                // Out-of-range channels are skipped without stopping the loop, so the part of the
                // range that fits is still written.
                if ((data.Length <= chNum) || (chNum < 0))
                    continue;

                data[chNum] = (ushort)val;
            }
        }

        public override string ToString()
        {
            return string.Format("Sinus {0}-{1}", StartChNum, StartChNum + Count - 1);
        }
    }

    public class KbImmLinearItem : KbImmItem
    {
        private int startChNum;
        private int startVal;
        private int valueInc;
        private int count;

        public int StartChNum { get { return startChNum; } set { startChNum = value; } }
        public int StartVal { get { return startVal; } set { startVal = value; } }
        public int ValueInc { get { return valueInc; } set { valueInc = value; } }
        public int Count { get { return count; } set { count = value; } }

        public override int MaxChNum { get { return StartChNum + Count; } }

        public KbImmLinearItem()
        {
            ValueInc = 1;
            Count = 1;
        }

        /// <summary>
        /// установить значения данных
        /// </summary>
        /// <param name="data">данные для установки</param>
        public override void SetData(ushort[] data)
        {
            int i;
            int chNum;
            int val;
            for (i = 0; i < Count; i++)
            {
                // Converts the 1-based channel to a 0-based index; StartChNum = 1 with i = 0 gives
                // index 0.
                chNum = StartChNum+i - 1;

                // With StartVal = 100, ValueInc = 5 and Count = 3, channels get 100, 105 and 110.
                val = StartVal + i * ValueInc;
                if ((data.Length <= chNum) || (chNum < 0))
                    continue;

                data[chNum] = (ushort)val;
            }
        }

        public override string ToString()
        {
            // The last value shown matches the one written for i = Count - 1.
            return string.Format("Linear {0}-{1} {2}-{3}", StartChNum, StartChNum + Count - 1, StartVal, StartVal + (Count - 1) * ValueInc);
        }
    }
}
