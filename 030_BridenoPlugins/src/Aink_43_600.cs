/*
 * Turns raw packets from a two-probe instrument into 64-point profiles and writes them, one record
 * per depth step, to a binary .aink file. RegDataReceived decodes each packet into two
 * Aink600ZondFrame profiles. It stores them back into the packet at offsets 500 and 600 and adds
 * them into the Z1 and Z2 accumulators. SkDataReceived packs the accumulated sums into a 256-byte
 * record keyed by step index and clears the accumulators. WritingInterval writes a header from
 * Open, then the stored records from the highest step down, and empties the store. Nothing is
 * stored before StartRecord, and the first record after it is dropped.
 */
using Brideno;
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace Brideno.Plugins
{
    public class Aink_43_600 : BasePlugin
    {
        /// <summary>
        /// Begins the output file name, which WritingInterval builds as prefix, underscore, date
        /// string and .aink.
        /// </summary>
        protected virtual string FilePrefix => "Aink43";

        /// <summary>
        /// Collects the integers that follow the first occurrence of key, stopping at the first
        /// argument that does not parse: {"-a","1","2","x","3"} with key "-a" gives {1,2}. An
        /// absent key gives an empty array, and a later repeat of key is skipped without ending the
        /// list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int[] GetNumbersAfter(string key, string[] args)
        {
            List<int> numbers = new List<int>();
            bool found = false;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == key)
                {
                    found = true;
                    continue;
                }
                if (!found)
                    continue;
                int value;
                if (!int.TryParse(args[i], out value))
                    break;
                numbers.Add(value);
            }
            return numbers.ToArray();
        }

        /// <summary>
        /// Scales the first eight values of Z so the largest becomes 255, truncating each result:
        /// with a maximum of 40, a value of 10 gives 255/40*10 = 63.75, stored as 63. An all-zero
        /// input returns eight zeros instead of dividing by zero.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private byte[] Normalize(ushort[] Z)
        {
            double[] data = new double[8];
            double max;
            byte[] result;

            for (int i = 0; i < 8; i++)
                data[i] = Z[i];
            max = data.Max();
            if (max <= 0)
                return new byte[8];
            result = new byte[8];
            for (int i = 0; i < 8; i++)
            {
                result[i] = (byte)(255 / max * data[i]);
            }
            return result;
        }

        /// <summary>
        /// Alternates 0, 1, 0, ... and is stamped into raw.Counter for each packet with new data.
        /// </summary>
        int Fn4;
        /// <summary>
        /// Supplies the identification fields Open writes into the file header.
        /// </summary>
        AINK4350Header hdr;
        protected bool Recording;
        /// <summary>
        /// While true, the next record SkDataReceived builds is discarded; set by the constructor
        /// and StartRecord, cleared after that record.
        /// </summary>
        bool waitStart;
        protected const int Size = 64;
        /// <summary>
        /// Running per-point sums of the probe 0 and probe 1 profiles since the last step;
        /// additions wrap at 65535, and SkDataReceived swaps in fresh zeroed arrays.
        /// </summary>
        protected ushort[] Z1 = new ushort[Size];
        protected ushort[] Z2 = new ushort[Size];
        protected ushort GenNum, Sync;
        /// <summary>
        /// Number of new-data packets summed into Z1 and Z2 since the last step; SkDataReceived
        /// needs it above zero and then resets it.
        /// </summary>
        ushort I5;
        ushort I488;
        /// <summary>
        /// Finished 256-byte step records keyed by rounded step index; a later record for the same
        /// step replaces the earlier one.
        /// </summary>
        Dictionary<int, byte[]> frames = new Dictionary<int, byte[]>();
        /// <summary>
        /// Code page 866 is single-byte, so GetBCD8 yields exactly one byte per character.
        /// </summary>
        Encoding encoding = Encoding.GetEncoding(866);


        /// <summary>
        /// Decodes one probe's block into a 64-point profile S_64 and a 57-point S_57, whose first
        /// entry sums profile points 0–7 and whose rest copy points 8–63.
        /// </summary>
        public class Aink600ZondFrame
        {
            readonly int[] Z127 = new int[57];
            readonly int[] H64 = new int[Size];
            readonly int[] Z128 = new int[57];
            readonly int[] V64 = new int[Size];
            int[] h64 = new int[Size];
            int[] v57 = new int[57];

            public int[] S_64
            {
                get => h64;
                set => h64 = value;
            }

            public int[] S_57
            {
                get => v57;
                set => v57 = value;
            }

            /// <summary>
            /// Rebuilds the profile as a running sum of byte-coded steps. Probe n's block starts at
            /// n*67+1 and its first 66 bytes are read, so bytes 1–66 for probe 0 and 68–133 for
            /// probe 1. Bytes 144 and 145 are shared by both probes: a shift count and the last
            /// index it applies to. A probeIndex other than 0 or 1 computes but stores nothing.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private void Calc(int probeIndex, byte[] buf)
            {

                int[] rs = new int[57];
                int[] rh = new int[Size];
                int start = probeIndex * 67 + 1;
                int shift = buf[start + 8];
                int DC;
                byte ks;
                int ih;
                int temp_is;
                int tempV_is;

                // Points 0–7: byte 0 is the base, and bytes 1–7 are steps where values up to 190
                // add and larger ones subtract their excess (200 gives -10). Each is shifted by
                // block byte 8 before being added, and rs[0] collects the sum of these points.
                rh[0] = buf[start] << shift;
                rs[0] = rh[0];
                for (int i = 1; i < 8; i++)
                {
                    ks = buf[start + i];
                    if (ks <= 190)
                        ih = ks;
                    else
                        ih = 190 - ks;
                    tempV_is = ih << shift;
                    rh[i] = rh[i - 1] + tempV_is;
                    rs[0] += rh[i];
                }

                // Point 8 restarts from an absolute level, low byte plus high byte times 128 (10
                // and 3 give 394), shifted only when buf[145] is at least 8.
                DC = buf[start + Size] + buf[start + 65] * 128;
                rh[8] = 8 > buf[145] ? DC : DC << buf[144];
                rs[1] = rh[8];

                // Points 9–63 use the opposite sign rule: values up to 190 subtract and larger
                // ones add their excess. Steps up to index buf[145] are shifted, and each point
                // also lands in rs[i-7], so rs[2..56] mirror rh[9..63].
                for (int i = 9; i < Size; i++)
                {
                    byte m = buf[start + i];
                    if (m <= 190)
                        temp_is = -m;
                    else
                        temp_is = m - 190;
                    if (i <= buf[145])
                        temp_is <<= buf[144];
                    rh[i] = rh[i - 1] + temp_is;
                    rs[i - 8 + 1] = rh[i];
                }

                // Negative points are clamped to zero before being kept.
                if (probeIndex == 0)
                {
                    for (int x = 0; x < 57; x++)
                    {
                        Z127[x] = Math.Max(rs[x], 0);
                    }
                    for (int i7 = 0; i7 < Size; i7++)
                    {
                        H64[i7] = Math.Max(rh[i7], 0);
                    }
                }
                else if (probeIndex == 1)
                {
                    for (int x = 0; x < 57; x++)
                    {
                        Z128[x] = Math.Max(rs[x], 0);
                    }
                    for (int i7 = 0; i7 < Size; i7++)
                    {
                        V64[i7] = Math.Max(rh[i7], 0);
                    }
                }
            }

            /// <summary>
            /// Exposes H64/Z127 for num 0 and V64/Z128 for any other num, which stay zero unless
            /// num is 1.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public Aink600ZondFrame(byte[] buf, int num)
            {
                Calc(num, buf);

                if (num == 0)
                {
                    S_64 = H64;
                    S_57 = Z127;
                }
                else
                {
                    S_64 = V64;
                    S_57 = Z128;
                }
            }

            /// <summary>
            /// Decodes a single block starting at offset 0: bytes 0–7 and 9–63 are steps, byte 8
            /// the shift for points 0–7, bytes 64–65 the level of point 8. Fewer than 66 bytes
            /// makes ReadByte throw EndOfStreamException. It writes into the initial h64 and v57
            /// arrays and does not clamp at zero.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public Aink600ZondFrame(byte[] buf, byte k, byte m)
            {
                BinaryReader R = new BinaryReader(new MemoryStream(buf));
                int[] r = new int[Size];
                int i;
                int q;

                i = 0;
                while (i < 8)
                {
                    r[i] = R.ReadByte();
                    i++;
                }
                int ks = R.ReadByte();
                i = 9;
                while (i < Size)
                {
                    r[i] = R.ReadByte();
                    i++;
                }
                int dd = R.ReadByte();
                int ds = R.ReadByte();
                r[8] = dd + ds * 128;

                S_64[0] = r[0];
                i = 1;
                while (i < 8)
                {
                    q = r[i];
                    if (q > 190)
                        q = 190 - q;
                    S_64[i] = S_64[i - 1] + q;
                    i++;
                }
                S_64[8] = r[8];
                i = 9;
                while (i < Size)
                {
                    if (r[i] <= 190)
                        q = -r[i];
                    else
                        q = r[i] - 190;
                    S_64[i] = S_64[i - 1] + q;
                    i++;
                }
                // Unlike Calc, the scaling multiplies accumulated points rather than steps: points
                // 8 through m by 2^k and points 0–7 by 2^ks.
                i = 8;
                while (i < Size)
                {
                    if (i <= m)
                        S_64[i] = (int)(S_64[i] * Math.Pow(2, k));
                    i++;
                }
                i = 0;
                while (i < 8)
                {
                    S_64[i] = (int)(S_64[i] * Math.Pow(2, ks));
                    i++;
                }

                // S_57[0] sums the scaled points 0–7; S_57[1..56] copy S_64[8..63].
                int sum = 0;
                i = 0;
                while (i < 8)
                {
                    sum += S_64[i];
                    i++;
                }
                S_57[0] = sum;
                i = 1;
                while (i < S_57.Length)
                {
                    S_57[i] = S_64[i + 7];
                    i++;
                }
            }

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Aink_43_600()
        {
            hdr = new AINK4350Header();
            waitStart = true;
        }

        /// <summary>
        /// Appends to received.aink.new.txt in the backup folder a label line for Byte1 to Byte148,
        /// then the first 148 bytes as eight-digit hex, then a blank line; received needs at least
        /// 148 bytes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteDataArray(byte[] received)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < 148; i++)
            {
                sb.AppendFormat("{0:X8} ", "Byte" + (i + 1).ToString());
            }
            sb.AppendLine();
            for (int i = 0; i < 148; i++)
            {
                sb.AppendFormat("{0:X8} ", received[i]);
            }
            sb.AppendLine();
            sb.AppendLine();
            File.AppendAllText(Path.Combine(RegPaths.BackUpPath, "received.aink.new.txt"), sb.ToString());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void WritingInterval(string fileName, IntervalInfo info, RecSession session)
        {
            base.WritingInterval(fileName, info, session);
            if (frames.Count == 0)
                return;
            string path = RegPaths.RecordedDataPath + PriborConfig.Name + "\\";
            Directory.CreateDirectory(path);
            string resFileName = path + FilePrefix + "_" + StringExtentions.GetDateString(true) + ".aink";
            FileStream fs = new FileStream(resFileName, FileMode.Create);
            try
            {
                // Max and Min need a non-empty dictionary; an interval with no stored steps
                // returns before the output file is created.
                fullNum = frames.Keys.Max();
                startNum = frames.Keys.Min();

                byte[] headerData = Open();
                fs.Write(headerData, 0, headerData.Length);

                byte[] data = null;
                // Walks from the highest step to the lowest in tens, and a step with no record
                // repeats the last one written. With 150, 140 and 120 stored, 130 gets 140's
                // record, so the record count matches the one Open writes.
                for (int i = fullNum; i >= startNum; i -= 10)
                {
                    if (frames.ContainsKey(i))
                        data = frames[i];
                    if (data == null)
                        continue;
                    fs.Write(data, 0, data.Length);
                }
            }
            finally
            {
                if (fs != null)
                    fs.Dispose();
            }
            // Reached only after a successful write; an exception leaves the records stored.
            frames.Clear();
            info.OtherFormatFiles.Add(resFileName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void RegDataReceived(RegData raw)
        {
            base.RegDataReceived(raw);

            MemoryStream ms;
            ushort[] received;
            ushort[] source;

            List<byte> list;
            Aink600ZondFrame zondframe1;
            ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            var r = new BinaryReader(ms);
            // The words are laid out little-endian; byte 0 is kept, byte 1 dropped and bytes 2–149
            // follow, giving the 149-byte layout Calc indexes. DataB needs at least 75 words or
            // ReadByte throws EndOfStreamException.
            source = raw.DataB;
            for (int i = 0; i < source.Length; i++)
            {
                w.Write(source[i]);
            }
            ms.Position = 0;
            list = new List<byte>();
            list.Add(r.ReadByte());
            r.ReadByte();
            for (int i = 0; i < 148; i++)
            {
                list.Add(r.ReadByte());
            }
            zondframe1 = new Aink600ZondFrame(list.ToArray(), 0);
            var zondframe2 = new Aink600ZondFrame(list.ToArray(), 1);
            // DataB is widened to 1000 words: the original words are copied, any beyond 1000
            // dropped. The profiles overwrite positions 500–563 and 600–663, cast to ushort so
            // values above 65535 wrap.
            received = new ushort[1000];

            for (int i = 0; i < source.Length; i++)
            {
                if (i < received.Length)
                {
                    received[i] = source[i];
                }
            }

            for (int i = 0; i < Size; i++)
            {
                received[500 + i] = (ushort)zondframe1.S_64[i];
                received[600 + i] = (ushort)zondframe2.S_64[i];
            }
            // DataB is replaced even for packets without new data.
            raw.DataB = received;

            if (raw.Mark.MMPresent)
                I488++;

            if (!raw.HasNewData)
                return;

            raw.Counter = Fn4;
            Fn4++;
            if (Fn4 > 1)
                Fn4 = 0;
            I5++;

            // DataB[0] is still the packet's original first word after the copy.
            Sync = raw.DataB[0];
            for (int i = 0; i < Size; i++)
            {
                Z1[i] += (ushort)zondframe1.S_64[i];
            }

            for (int i = 0; i < Size; i++)
            {
                Z2[i] += (ushort)zondframe2.S_64[i];
            }
        }


        /// <summary>
        /// Builds the header in BinaryWriter's little-endian layout: marker words and padding, then
        /// startNum, fullNum and the record count as 4-byte ints. Then come local time and date as
        /// BCD bytes, a fixed 8-character tag, hdr fields, fixed-width text fields and more
        /// padding. WritingInterval must set startNum and fullNum first.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private byte[] Open()
        {
            DateTime now = DateTime.Now;
            var headerStream = new MemoryStream();
            var headerWriter = new BinaryWriter(headerStream);
            headerWriter.Write((ushort)0xAAAA);
            headerWriter.Write((ushort)0x5555);
            headerWriter.Write(new byte[99]);
            headerWriter.Write(startNum);
            headerWriter.Write(fullNum);
            headerWriter.Write(0);
            // Record count: steps 100 to 150 give 50/10+1 = 6.
            headerWriter.Write(Math.Abs(fullNum - startNum) / 10 + 1);
            headerWriter.Write(0);
            headerWriter.Write(new byte[16]);
            headerWriter.Write(TimeToHEX(now.Hour));
            headerWriter.Write(TimeToHEX(now.Minute));
            headerWriter.Write(TimeToHEX(now.Second));
            headerWriter.Write(TimeToHEX(now.Day));
            headerWriter.Write(TimeToHEX(now.Month));
            headerWriter.Write(TimeToHEX(now.Year - 2000));
            headerWriter.Write((byte)4);
            headerWriter.Write(encoding.GetBytes("XXAW0001"));
            headerWriter.Write(hdr.Number);
            headerWriter.Write(hdr.PipeNumber);
            headerWriter.Write(hdr.PowerBlockNumber);
            // Widths are fixed: 16 characters for the well, 8 for each of the next four and 18 for
            // the operator.
            headerWriter.Write(GetBCD8(hdr.WellNumber, 16));
            headerWriter.Write(GetBCD8(hdr.RowNumber, 8));
            headerWriter.Write(GetBCD8(hdr.BlockNumber, 8));
            headerWriter.Write(GetBCD8(hdr.RegionNumber, 8));
            headerWriter.Write(GetBCD8(hdr.ZalNumber, 8));
            headerWriter.Write(GetBCD8(hdr.OperName, 18));
            headerWriter.Write((ushort)50);
            headerWriter.Write(new byte[26]);
            return headerStream.ToArray();
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private byte[] encodeZ(string data)
        {
            return encoding.GetBytes(data);
        }


        /// <summary>
        /// Packs a two-digit decimal value into one BCD byte by reading its digits as hex: 45
        /// becomes "45", parsed as 0x45 = 69.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private byte TimeToHEX(int time)
        {
            int des = time / 10;
            int ed = time % 10;
            return (byte)Convert.ToInt32(des.ToString() + ed.ToString(), 16);
        }


        /// <summary>
        /// Returns exactly k text bytes: str is padded with "1111" until it has at least k
        /// characters and cut to k, so "12" with k = 8 becomes "12111111".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private byte[] GetBCD8(string str, int k)
        {
            while (str.Length < k)
            {
                str += "1111";
            }

            return encodeZ(str.Substring(0, k));
        }

        /// <summary>
        /// The first record after starting is discarded; its sums cover packets since the previous
        /// step, which may predate recording.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void StartRecord()
        {

            Recording = true;
            waitStart = true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void StopRecord()
        {
            Recording = false;
        }
        /// <summary>
        /// Lowest and highest step so far; WritingInterval recomputes both from the stored keys
        /// before Open writes them.
        /// </summary>
        int startNum;
        int fullNum;
        int lastNum;
        byte[] sbuf;
        /// <summary>
        /// Turns the packets summed since the previous step into one 256-byte record. Per probe it
        /// holds the sum of points 0–7, points 8–63 and the eight normalized points 0–7 split
        /// around a word, plus the packet count and marker flag. Nothing is built when not
        /// recording or when no packet arrived.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SkDataReceived(OneStepRecord data)
        {
            if (Recording && I5 > 0)
            {
                // Steps are rounded to 10, matching the tens walk in WritingInterval.
                int stepIndex = (int)RecSession.RoundToStep(data.DestIndex, 10);
                if (frames.Count == 0)
                {
                    startNum = stepIndex;
                    fullNum = stepIndex;
                }
                else
                {
                    startNum = stepIndex < startNum ? stepIndex : startNum;
                    fullNum = stepIndex > fullNum ? stepIndex : fullNum;
                }
                lastNum = stepIndex;

                var ms = new MemoryStream();
                var w = new BinaryWriter(ms);
                int sum1 = 0;
                int sum2 = 0;
                byte[] norm1 = Normalize(Z1);
                byte[] norm2 = Normalize(Z2);
                for (int i = 0; i < 8; i++)
                {
                    sum1 += Z1[i];
                    sum2 += Z2[i];
                }
                // The first word is frames.Count when the record is built; both sums are truncated
                // to 16 bits.
                w.Write((ushort)frames.Count);
                w.Write((ushort)sum1);
                for (int i = 8; i < Size; i++)
                {
                    w.Write(Z1[i]);
                }
                for (int i = 0; i < 4; i++)
                {
                    w.Write(norm1[i]);
                }
                w.Write(Sync);
                for (int i = 4; i < 8; i++)
                {
                    w.Write(norm1[i]);
                }
                // Packet count times 120, cast to 16 bits: 3 packets give 360.
                w.Write((ushort)(I5 * 120));
                w.Write((ushort)(data.MM.MMPresent ? 1 : 0));
                w.Write((ushort)sum2);
                for (int i = 8; i < Size; i++)
                {
                    w.Write(Z2[i]);
                }
                for (int i = 0; i < 4; i++)
                {
                    w.Write(norm2[i]);
                }
                w.Write((ushort)0);
                for (int i = 4; i < 8; i++)
                {
                    w.Write(norm2[i]);
                }
                w.Write((ushort)0);
                sbuf = ms.ToArray();

                if (!waitStart)
                {
                    if (!frames.ContainsKey(stepIndex))
                        frames.Add(stepIndex, sbuf);
                    else
                        frames[stepIndex] = sbuf;
                }
                waitStart = false;
            }

            // Runs whether or not a record was built, so sums never span more than one step event.
            Z1 = new ushort[Size];
            Z2 = new ushort[Size];
            I5 = 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
        }
    }
}
