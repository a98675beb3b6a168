/*
 * Writes fixed-size binary records, each a float depth followed by two blocks of ZondSize 16-bit
 * samples, with speed stored in the first slot of the first block. Open must be called before
 * Write.
 */
using System.IO;
using System.Linq;

namespace Brideno
{
    public class WPIWriter
    {
        FileStream fs = null;
        BinaryWriter wr;
        /// <summary>
        /// With 512 samples per block, each record is 4 + 4*512 = 2052 bytes.
        /// </summary>
        int zondSize = 512;
        bool v3 = false;
        int waveShiftPts = 0;

        public WPIWriter()
        {
            ZondSize = 512;
        }

        public int ZondSize
        {
            get => zondSize;
            set
            {
                zondSize = value;
            }
        }

        public bool V3
        {
            get => v3;
            set
            {
                v3 = value;
            }
        }

        public void Open(string fileName)
        {
            fs = new FileStream(fileName, FileMode.Create);
            wr = new BinaryWriter(fs);
        }

        public void Close()
        {
            fs?.Flush();
            fs?.Close();
        }

        public int WaveShiftPts
        {
            get => waveShiftPts;
            set
            {
                waveShiftPts = value;
            }
        }

        /// <summary>
        /// The cast to short is unchecked by default, so 40000 becomes -25536.
        /// </summary>
        public void Write(float depth, ushort[] wave1, ushort[] wave2, short speed)
        {
            Write(
                depth,
                wave1.Select(i => (short)i).ToArray(),
                wave2.Select(i => (short)i).ToArray(),
                speed);
        }

        public void Write(float depth, short[] wave1, short[] wave2, short speed)
        {
            wr.Write(depth);

            var res1 = new short[ZondSize];

            var res2 = new short[ZondSize];

            // In V3 mode samples use integer division, so 7 becomes 1.
            int div = 1;
            if (V3)
                div = 4;

            for (int i = 0; i < ZondSize; i++)
            {
                // With WaveShiftPts 3, sample 0 lands in slot 3, samples shifted past the end are
                // dropped and unfilled slots stay 0.
                int ind = i + WaveShiftPts;
                if (i >= wave1.Length)
                    continue;
                if (i >= wave2.Length)
                    continue;
                if (ind < 0)
                    continue;
                if (ind >= ZondSize)
                    continue;
                res1[ind] = (short)(wave1[i] / div);
                res2[ind] = (short)(wave2[i] / div);
            }

            // Speed overwrites any sample shifted into slot 0.
            res1[0] = speed;

            for (int i = 0; i < ZondSize; i++)
            {
                wr.Write(res1[i]);
            }

            for (int i = 0; i < ZondSize; i++)
            {
                wr.Write(res2[i]);
            }
        }
    }
}
