/*
 * Holds the word blocks of the binary CO73 record format and the spectrum classes that map channel
 * indexes to scale values. Each block class owns fixed ushort arrays and streams them in index
 * order with BinaryReader and BinaryWriter, so the order of the read and write loops is the file
 * layout. The channel and spectrum block getters return 0 and their setters do nothing for an
 * index out of range. SpecData keeps a double array with a linear scale, CurveData replaces the
 * scale with a depth lookup, and TimeData uses channels whose width doubles after a fixed count.
 */
using System;
using System.IO;

namespace Spectr.CO73.Model
{
    /// <summary>
    /// Reuses the named register properties of RegistersCO73 over a 1024-word block with a
    /// different layout: Load and Save each move exactly 1024 words (58+6+64+64+2+62+12*64), and
    /// only rd[4..63] receive data from the stream.
    /// </summary>
    public class BinRegistersCO73 : RegistersCO73
    {
        public override void Load(BinaryReader br)
        {
            for (int i = 0; i < 58; i++)
                rd[i + 6] = br.ReadUInt16();
            // Words 0 to 5 are cleared before words 4 and 5 are read later in the block, so Speed
            // and Depth read as 0 while Counter gets the stream value; clearing after that read
            // would wipe Counter.
            for (int i = 0; i < 6; i++)
                rd[i] = 0;
            for (int i = 0; i < 6; i++)
                br.ReadUInt16();
            for (int i = 0; i < 64; i++)
                br.ReadUInt16();
            for (int i = 0; i < 64; i++)
                br.ReadUInt16();
            for (int i = 0; i < 2; i++)
                rd[i + 4] = br.ReadUInt16();
            for (int i = 0; i < 62; i++)
                br.ReadUInt16();
            for (int i = 0; i < 12; i++)
            {
                for (int j = 0; j < 64; j++)
                    br.ReadUInt16();
            }
        }
        /// <summary>
        /// Writes the same 1024-word layout and fills every block that Load skipped with zeros, so
        /// those stream words do not survive a Load and Save round trip.
        /// </summary>
        public override void Save(BinaryWriter bw)
        {
            ;
            for (int i = 0; i < 58; i++)
                bw.Write(rd[i + 6]);
            for (int i = 0; i < 6; i++)
                bw.Write((ushort)0);
            for (int i = 0; i < 64; i++)
                bw.Write((ushort)0);
            for (int i = 0; i < 64; i++)
                bw.Write((ushort)0);
            for (int i = 0; i < 2; i++)
                bw.Write(rd[i + 4]);
            for (int i = 0; i < 62; i++)
                bw.Write((ushort)0);
            for (int i = 0; i < 12; i++)
            {
                for (int j = 0; j < 64; j++)
                    bw.Write((ushort)0);
            }

        }

    }


    /// <summary>
    /// One detector channel: eight energy spectra of 1024 words packed one after another in rd,
    /// followed in the stream by 2048 time words in rd_t, 10240 words in all.
    /// </summary>
    public class BinChannelCO73
    {
        private ushort[] rd = new ushort[8192];
        private ushort[] rd_t = new ushort[2048];
        public ushort GetTime(int idx)
        {
            if (idx > 2047 || idx < 0)
            {
                return 0;
            }
            return rd_t[idx];
        }
        public void SetTime(int idx, ushort value)
        {
            if (idx > 2047 || idx < 0)
            {
                return;
            }
            rd_t[idx] = value;
        }
        public ushort GetE(int specidx, int idx)
        {
            if (!(idx <= 1023 && idx >= 0 && specidx >= 0) || specidx > 7)
            {
                return 0;
            }
            // Spectrum specidx starts at specidx*1024; for example specidx 2 with idx 5 reads
            // rd[2053].
            return rd[idx + specidx * 1024];
        }
        public void SetE(int specidx, int idx, ushort value)
        {
            if (!(idx <= 1023 && idx >= 0 && specidx >= 0) || specidx > 7)
            {
                return;
            }
            rd[idx + specidx * 1024] = value;
        }
        public int GetTimeCount() { return 2048; }
        public int GetECount() { return 1024; }
        /// <summary>
        /// All energy words come before the time words in the stream; Save keeps the same order.
        /// </summary>
        public void Load(BinaryReader br)
        {
            for (int i = 0; i < 8192; i++)
                rd[i] = br.ReadUInt16();
            for (int i = 0; i < 2048; i++)
                rd_t[i] = br.ReadUInt16();
        }
        public void Save(BinaryWriter bw)
        {
            for (int i = 0; i < 8192; i++)
                bw.Write(rd[i]);

            for (int i = 0; i < 2048; i++)
                bw.Write(rd_t[i]);
        }
    }
    public class BinGkC073
    {
        private ushort[] rd = new ushort[1024];
        public ushort GetE(int idx)
        {
            if (idx > 1023 || idx < 0)
            {
                return 0;
            }
            return rd[idx];
        }
        public void SetE(int idx, ushort value)
        {
            if (idx > 1023 || idx < 0)
            {
                return;
            }
            rd[idx] = value;
        }
        public void Load(BinaryReader br)
        {
            for (int i = 0; i < 1024; i++)
                rd[i] = br.ReadUInt16();
        }
        public void Save(BinaryWriter bw)
        {
            for (int i = 0; i < 1024; i++)
                bw.Write(rd[i]);
        }
        internal int GetCount()
        {
            return 1024;
        }
    }


    /// <summary>
    /// The int indexer reads Data directly: a null Data gives 0 or ignores the write, but an index
    /// outside Data throws as for any array.
    /// </summary>
    public class SpecData
    {
        public double[] Data { get; set; } = null;
        public double ScaleStep { get; set; } = 22.3;
        public double Scale0 { get; set; } = 0.0;
        public int Length => Data == null ? 0 : Data.Length;
        /// <summary>
        /// EToC truncates toward zero: with Scale0 0 and ScaleStep 22.3, E 50 gives 2.24 and so
        /// channel 2, and CToE(2) returns 44.6. An E a little below Scale0 also lands on channel 0
        /// because of the truncation.
        /// </summary>
        public virtual double EToC(double E) { return (int)((E - Scale0) / ScaleStep); }
        public virtual double CToE(double C) { return C * ScaleStep + Scale0; }
        public double this[int idx]
        {
            get { return Data == null ? 0 : Data[idx]; }
            set { if (Data == null)
                    return;
                Data[idx] = value;
            }
        }
        /// <summary>
        /// The channel is picked through the virtual EToC, so subclasses such as CurveData change
        /// which element a value maps to.
        /// </summary>
        public double this[double E]
        {
            get { return Data == null ? 0 : Data[(int)(EToC(E))]; }
            set { if (Data == null)
                    return;
                Data[(int)(EToC(E))] = value;
            }
        }

    }

    /// <summary>
    /// DepthData runs parallel to Data: element i of Data belongs to depth DepthData[i].
    /// </summary>
    public class CurveData : SpecData
    {
        public double[] DepthData { get; set; } = null;
        public CurveData(int rowCnt)
        {
            DepthData = new double[rowCnt];
            Data = new double[rowCnt];
        }
        public CurveData(double[] depth, double[] data)
        {
            DepthData = depth;
            Data = data;
        }
        private int rowCnt;

        public override double CToE(double C)
        {
            // The bound uses Length, the size of Data, so DepthData must be at least as long as
            // Data.
            if (DepthData != null && C >= 0 && C < Length)
            {
                return DepthData[(int)C];
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns the index of the nearest depth by a full linear scan, and the strict comparison
        /// keeps the first index on a tie. For depths 100, 100.1 and 100.2 and E 100.14, the
        /// distances are 0.14, 0.04 and 0.06, giving 1. A null or empty DepthData gives 0.
        /// </summary>
        public override double EToC(double E)
        {
            if (DepthData == null)
                return 0;
            int idx = 0;
            double val = Double.MaxValue;
            for (int i = 0; i < DepthData.Length; i++)
            {
                double delta = Math.Abs(E - DepthData[i]);
                if (delta < val)
                {
                    val = delta;
                    idx = i;
                }
            }
            return idx;
        }
    }
    public class VCurveData : CurveData
    {
        public VCurveData(double[] depth, double[] data) : base(depth, data)
        {
        }
        public VCurveData(int rowCnt) : base(rowCnt) { }
    }


    /// <summary>
    /// Scale0 is the width of the first channels, and ScaleStep is how many channels share a width
    /// before it doubles.
    /// </summary>
    public class TimeData : SpecData
    {
        public override double CToE(double idx)
        {//idx -- 0 +1 +1 +2 +2 +2 +2 +4 +4 +4 +4 +4 +4 +4 +4 +8
            double kstep = Scale0;
            double energy = 0;
            int i = 0;
            // Adding 0.1 before truncating makes a ScaleStep such as 1.95 count as 2; a count of 1
            // or less doubles the width after every channel.
            int j = (int)(ScaleStep + 0.1);
            // Adds one width per channel, so the cost grows with idx, and a fractional idx such as
            // 2.5 runs three steps, like 3. With Scale0 1 and ScaleStep 2, idx 5 adds 1+1+2+2+4 =
            // 10.
            while (idx > 0)
            {
                energy += kstep;
                idx--;
                i++;
                if (i >= j)
                {
                    i = 0;
                    kstep *= 2;
                }
            }
            return energy;
        }

        /// <summary>
        /// Inverse of CToE: counts whole channels while the remainder is greater than the current
        /// width, so a time on a boundary maps to the lower channel. Scale0 of 0 or less gives
        /// channel 0.
        /// </summary>
        public override double EToC(double time)
        {//time -- 0 1 2 4 8
            int ret = 0;
            double kstep = Scale0;
            if (kstep <= 0)
                return ret;
            int i = 0;
            int j = (int)(ScaleStep + 0.1);
            // With Scale0 1 and ScaleStep 2, time 5 uses up 1, 1 and 2, then stops because the
            // remaining 1 is not above the width 2. That gives channel 3, which CToE maps to 4.
            while (time > kstep)
            {
                time -= kstep;
                ret++;
                i++;
                if (i >= j)
                {
                    i = 0;
                    kstep *= 2;
                }
            }
            return ret;
        }
    }
}
