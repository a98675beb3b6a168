/*
 * Generators that write simulated values into a UInt16 channel array, where channel numbers start
 * at 1. Each item's SetData fills its own channels and leaves the rest of the array untouched. The
 * single item writes a fixed value, the counter cycles through 0..Max on each call, and the random
 * item picks a value in Min..Max−1. The sine item fills a block with a sine wave of growing
 * amplitude, and the linear item fills a block with an arithmetic ramp. Channels past the end of
 * the array are skipped.
 */
using System;

namespace Brideno.Registrators.KbImm
{
    public abstract class KbImmItem
    {
        public abstract void SetData(UInt16[] data);

        public abstract int MaxChNum { get; }
    }

    public class KbImmSingleItem : KbImmItem
    {
        public int ChNum { get; set; } // Номер канала, 1 - первый

        public int Value { get; set; } // Значение

        public override int MaxChNum { get => ChNum; }

        /// <summary>
        /// Writes only when 1 ≤ ChNum ≤ data.Length. The cast keeps the low 16 bits, so 70000 is
        /// stored as 4464.
        /// </summary>
        public override void SetData(UInt16[] data)
        {
            if (data.Length >= ChNum && ChNum > 0)
            {
                data[ChNum - 1] = (UInt16)Value;
            }
        }

        public override string ToString()
        {
            // Value 255 on channel 3 gives "kb3=255 [0x00FF]".
            return $"kb{ChNum}={Value}" + " [0x" + Value.ToString("X4") + "]";
        }
    }

    public class KbImmCounterItem : KbImmItem
    {
        public int ChNum { get; set; } // Номер канала, 1 - первый

        public int Max { get; set; } // Максимум, Min - 0

        private int Current;

        public override int MaxChNum { get => ChNum; }

        /// <summary>
        /// Writes the current value and then advances it, wrapping after Max, so Max 2 gives 0, 1,
        /// 2, 0, …; it advances even when the channel is out of range.
        /// </summary>
        public override void SetData(UInt16[] data)
        {
            if (data.Length >= ChNum && ChNum > 0)
            {
                data[ChNum - 1] = (UInt16)Current;
            }
            Current++;
            if (Current > Max)
                Current = 0;
        }

        public override string ToString()
        {
            return $"kb{ChNum}=Counter";
        }
    }
    public class KbImmRandomItem : KbImmItem
    {
        private Random rand = new Random();

        public int ChNum { get; set; } // Номер канала, 1 - первый

        public int Min { get; set; } // Минимум

        public int Max { get; set; } // Максимум

        public override int MaxChNum { get => ChNum; }

        public override void SetData(UInt16[] data)
        {
            // rand.Next(Max − Min) returns 0 to Max − Min − 1, so values run from Min to Max − 1.
            // Equal limits always give Min, and Max below Min makes Next throw
            // ArgumentOutOfRangeException.
            int val = (rand.Next(Max - Min) + Min);
            if (data.Length >= ChNum && ChNum > 0)
                data[ChNum - 1] = (UInt16)val;
        }

        public override string ToString()
        {
            return $"kb{ChNum}=Rand({Min} - {Max})";
        }
    }

    public class KbImmSinusItem : KbImmItem
    {
        public int StartChNum { get; set; } // Первый канал

        public int Count { get; set; } = 1024;

        public int Phase { get; set; } = 32;

        public int AmpInc { get; set; } = 1; // Инкремент амплитуды синуса

        public int Amp { get; set; } = (0x1000); // Начальная амплитуда синуса

        /// <summary>
        /// One more than the last channel written, which is StartChNum + Count − 1.
        /// </summary>
        public override int MaxChNum { get => StartChNum + Count; }

        /// <summary>
        /// The amplitude grows before each sample, so channel i gets sin(2πi/Phase) times (Amp +
        /// (i+1)·AmpInc). With the defaults, i = 8 reaches the peak sin(π/2) = 1 at amplitude 4105.
        /// Only writes past the end of the array are skipped.
        /// </summary>
        public override void SetData(UInt16[] data)
        {
            double amp = Amp;
            for (int i = 0; i < Count; i++)
            {
                int nch = StartChNum + i - 1;
                amp += AmpInc;
                double val = Math.Sin(((double)i * 2 * Math.PI) / Phase) * amp;
                if (data.Length > nch)
                    data[nch] = (UInt16)val;
            }
        }

        public override string ToString()
        {
            return $"kb[{StartChNum}..{StartChNum + Count - 1}]=Sinus";
        }
    }

    public class KbImmLinearItem : KbImmItem
    {
        public int StartChNum { get; set; } // Первый канал

        public int Count { get; set; } = 1;

        public int ValueInc { get; set; } = 1;

        public int StartVal { get; set; } // Начальное значение

        public override int MaxChNum { get => StartChNum + Count; }

        /// <summary>
        /// Channel StartChNum + i gets StartVal + i·ValueInc. Starting at channel 1 with Count 3,
        /// StartVal 10 and step 5, this writes 10, 15 and 20, and ToString gives
        /// "kb[1..3]=[10..20]".
        /// </summary>
        public override void SetData(UInt16[] data)
        {
            for (int i = 0; i < Count; i++)
            {
                int nch = StartChNum + i - 1;
                int val = StartVal + (i * ValueInc);
                if (data.Length > nch)
                    data[nch] = (UInt16)val;
            }
        }

        public override string ToString()
        {
            return $"kb[{StartChNum}..{StartChNum + Count - 1}]=[{StartVal}..{StartVal + (Count - 1) * ValueInc}]";
        }
    }
}
