/*
 * Models the register-file record: a 512-word RegistersCO73 block, two 2560-word ChannelCO73
 * blocks and a 512-word GkC073 block, 6144 words per record. CO73RegData streams them in that
 * order and copies their data into SpecData or TimeData objects and back. RegistersCO73 gives
 * named views of its first 33 words as 32-bit pairs, whole words, single bits or byte halves. It
 * also converts between time channel indexes and times from two of its own words, the same rule
 * TimeData applies. In the channel and GkC073 classes, reads out of range return 0 and writes out
 * of range are dropped.
 */
using System;
using System.IO;

namespace Spectr.CO73.Model
{
        public class CO73RegData
        {
            public RegistersCO73 regs = new RegistersCO73();
            private ChannelCO73 channel0 = new ChannelCO73();
            private ChannelCO73 channel1 = new ChannelCO73();
            private GkC073 channelGk = new GkC073();
            public static int Size { get { return 2 * (512 + 2 * 2560 + 512); } }
            public TimeData GetTime(int spec)
            {
                ChannelCO73 chan = spec == 0 ? channel0 : channel1;
                int count = chan.GetTimeCount();
                TimeData ret = new TimeData { Data = new double[count] };
                // The time scale comes from the register words of this same record, so it reflects
                // the file only after Load has filled regs. TimeData then converts channels with
                // the same rule as RegistersCO73.GetTime, except that ScaleStep passes through its
                // 0.1 rounding. With both registers at 0, every channel converts to 0.
                ret.Scale0 = regs.TimeChanelInit;
                ret.ScaleStep = regs.TimeChanelTwice;
                for (int i = 0; i < count; i++)
                {
                    ret[i] = chan.GetTime(i);
                };
                return ret;
            }
            public void SetTime(int spec, SpecData data)
            {
                int dlen = data.Length;
                // At most 100 values are copied, the time count of ChannelCO73, into words 0 to 99
                // of the chosen channel.
                ChannelCO73 chan = spec == 0 ? channel0 : channel1;
                int count = chan.GetTimeCount();
                for (int i = 0; i < count && i < dlen; i++)
                {
                    chan.SetTime(i, (ushort)data[i]);
                }
            }
            public SpecData GetE(int spec, int specidx)
            {
                ChannelCO73 chan = spec == 0 ? channel0 : channel1;
                int count = chan.GetECount();
                // Scale0 and ScaleStep keep the SpecData defaults of 0 and 22.3 here, unlike
                // GetGk.
                SpecData ret = new SpecData { Data = new double[count] };
                for (int i = 0; i < count; i++)
                {
                    ret[i] = chan.GetE(specidx, i);
                }
                ;
                return ret;
            }
        public void SetE(int spec, int specidx, SpecData data)
        {
            int dlen = data.Length;
            ChannelCO73 chan = spec == 0 ? channel0 : channel1;
            int count = chan.GetECount();
            for (int i = 0; i < count && i < dlen; i++)
            {
                chan.SetE(specidx, i, (ushort)data[i]);
            }
        }
        public SpecData GetGk()
        {
            int count = channelGk.GetCount();
            // Only 256 of the 512 stored words are exposed, as GkC073.GetCount reports.
            SpecData ret = new SpecData { Data = new double[count] };
            ret.Scale0 = 0.0;
            ret.ScaleStep = 14.6;
            for (int i = 0; i < count; i++)
            {
                ret[i] = channelGk.GetE(i);
            }
            ;
            return ret;
        }
        public void SetGk(SpecData data)
        {
            int dlen = data.Length;
            int count = channelGk.GetCount();
            for (int i = 0; i < count && i < dlen; i++)
            {
                channelGk.SetE(i, (ushort)data[i]);
            }
        }
        /// <summary>
        /// The field order here is the record layout; Size counts the same 6144 words in bytes.
        /// </summary>
        public void Load(BinaryReader br)
            {
                regs.Load(br);
                channel0.Load(br);
                channel1.Load(br);
                channelGk.Load(br);
            }

            public void Save(BinaryWriter bw)
            {
                regs.Save(bw);
                channel0.Save(bw);
                channel1.Save(bw);
                channelGk.Save(bw);
            }
        }
        /// <summary>
        /// Stores 512 words but reads and writes only indexes 0 to 255. Load and Save still move
        /// all 512, so words 256 to 511 pass through a round trip unchanged.
        /// </summary>
        public class GkC073
        {
            private ushort[] rd = new ushort[512];
            public ushort GetE(int idx)
            {
                if (idx > 255 || idx < 0)
                {
                    return 0;
                }
                return rd[idx];
            }
            public void SetE(int idx, ushort value)
            {
                if (idx > 255 || idx < 0)
                {
                    return;
                }
                rd[idx] = value;
            }
            public void Load(BinaryReader br)
            {
                for (int i = 0; i < 512; i++)
                    rd[i] = br.ReadUInt16();
            }
            public void Save(BinaryWriter bw)
            {
                for (int i = 0; i < 512; i++)
                    bw.Write(rd[i]);
            }
            internal int GetCount()
            {
                return 256;
            }
        }


        /// <summary>
        /// The first 512 words hold the time block, of which only the first 100 are addressable;
        /// words 100 to 511 are only carried through Load and Save. Four 512-word energy spectra
        /// follow.
        /// </summary>
        public class ChannelCO73
        {
            private ushort[] rd = new ushort[2560];
            public ushort GetTime(int idx)
            {
                if (idx >= GetTimeCount() || idx < 0)
                {
                    return 0;
                }
                return rd[idx];
            }
            public void SetTime(int idx, ushort value)
            {
                if (idx >= GetTimeCount() || idx < 0)
                {
                    return;
                }
                rd[idx] = value;
            }
            public ushort GetE(int specidx, int idx)
            {
                if (!(idx <= 511 && idx >= 0 && specidx >= 0) || specidx > 3)
                {
                    return 0;
                }
                // The +1 skips the time block: specidx 0 covers rd[512..1023] and specidx 3 covers
                // rd[2048..2559], so specidx 1 with idx 10 reads rd[1034].
                return rd[idx + (specidx + 1) * 512];
            }
            public void SetE(int specidx, int idx, ushort value)
            {
                if (!(idx <= 511 && idx >= 0 && specidx >= 0) || specidx > 3)
                {
                    return;
                }
                rd[idx + (specidx + 1) * 512] = value;
            }
            public int GetTimeCount() { return 100; }
            public int GetECount() { return 512; }
            public void Load(BinaryReader br)
            {
                for (int i = 0; i < 2560; i++)
                    rd[i] = br.ReadUInt16();
            }
            public void Save(BinaryWriter bw)
            {
                for (int i = 0; i < 2560; i++)
                    bw.Write(rd[i]);
            }
        }



        /// <summary>
        /// Holds 512 register words. Derived classes may replace Load and Save with another stream
        /// layout while keeping these properties.
        /// </summary>
        public class RegistersCO73
        {
            protected ushort[] rd = new ushort[512];
            /// <summary>
            /// Low word first: rd[idx] is the low half and rd[idx+1] the high half, so rd[idx]=1
            /// and rd[idx+1]=2 give 0x00020001 = 131073. A high word with its top bit set gives a
            /// negative result.
            /// </summary>
            private int GetInt(int idx)
            {
                return (rd[idx + 1] << 16) | rd[idx];
            }
            /// <summary>
            /// Big-word-first, the reverse of GetInt: the word at idx is the high half, as the
            /// Counter setter writes it.
            /// </summary>
            private uint GetUInt(int idx)
            {
                return (((uint)rd[idx]) << 16) | rd[idx + 1];
            }
            private ushort GetUShort(int idx)
            {
                return rd[idx];
            }
            private bool GetBit(int idx, int bitidx)
            {
                return (rd[idx] >> bitidx & 1) != 0;
            }
            private byte GetByte(int idx, bool High)
            {
                return High ? (byte)(rd[idx] >> 8) : (byte)(rd[idx]);
            }
            /// <summary>
            /// The int and uint overloads write two words, low half at idx, which is the order
            /// GetInt reads; the ushort overload writes one. The static type of the argument
            /// decides how many words change, so an int passed for a 16-bit register would also
            /// overwrite the next word.
            /// </summary>
            private void Set(int idx, int value)
            {
                Set(idx, (uint)value);
            }
            private void Set(int idx, uint value)
            {
                rd[idx + 1] = (ushort)(value >> 16);
                rd[idx] = (ushort)(value & 0xffff);
            }
            private void Set(int idx, ushort value)
            {
                rd[idx] = value;
            }
            /// <summary>
            /// Sets or clears one bit and leaves the others; bitidx counts from the least
            /// significant bit.
            /// </summary>
            private void Set(int idx, int bitidx, bool value)
            {
                if (value)
                    rd[idx] |= (ushort)(1 << bitidx);
                else
                    rd[idx] &= (ushort)(~(1 << bitidx));
            }
            /// <summary>
            /// Replaces one byte of the word and keeps the other: High with 0xAB turns 0x1234 into
            /// 0xAB34, and low with 0xAB gives 0x12AB.
            /// </summary>
            private void Set(int idx, bool High, byte value)
            {
                if (High)
                    rd[idx] = (ushort)((rd[idx] & 0xff) | ((value << 8) & 0xff00));
                else
                    rd[idx] = (ushort)((rd[idx] & 0xff00) | (value & 0xff));
            }
            /// <summary>
            /// Speed and Depth each take two words, low word first, through the int Set overload.
            /// </summary>
            public Int32 Speed
            {
                get { return GetInt(0); }
                set { Set(0, value); }
            }

            public Int32 Depth
            {
                get { return GetInt(2); }
                set { Set(2, value); }
            }
            public UInt32 Counter
            {
                get { return GetUInt(4); }
                // Writes the high half to word 4 and the low half to word 5, the order GetUInt
                // reads; 0x00010002 stores 1 and 2.
                set { Set(4, (ushort)(value >> 16)); Set(5, (ushort)value); }
            }
            /// <summary>
            /// Each UInt16 property maps to one whole word at its fixed index, words 6 through 25
            /// and word 31, and its setter changes only that word.
            /// </summary>
            public UInt16 TimeCycle
            {
                get { return GetUShort(6); }
                set { Set(6, value); }
            }
            public UInt16 PulseWidth
            {
                get { return GetUShort(7); }
                set { Set(7, value); }
            }
            /// <summary>
            /// Width of the first time channels in GetTime, GetTimeIdx and CO73RegData.GetTime.
            /// </summary>
            public UInt16 TimeChanelInit
            {
                get { return GetUShort(8); }
                set { Set(8, value); }
            }
            /// <summary>
            /// Number of channels that share a width before it doubles, in the same three
            /// conversions.
            /// </summary>
            public UInt16 TimeChanelTwice
            {
                get { return GetUShort(9); }
                set { Set(9, value); }
            }
            public UInt16 EWin0
            {
                get { return GetUShort(10); }
                set { Set(10, value); }
            }
            public UInt16 EWin1
            {
                get { return GetUShort(11); }
                set { Set(11, value); }
            }
            public UInt16 EWin2
            {
                get { return GetUShort(12); }
                set { Set(12, value); }
            }
            public UInt16 EWin3
            {
                get { return GetUShort(13); }
                set { Set(13, value); }
            }
            public UInt16 EWin4
            {
                get { return GetUShort(14); }
                set { Set(14, value); }
            }
            public UInt16 EWin5
            {
                get { return GetUShort(15); }
                set { Set(15, value); }
            }
            public UInt16 EWin6
            {
                get { return GetUShort(16); }
                set { Set(16, value); }
            }
            public UInt16 EWin7
            {
                get { return GetUShort(17); }
                set { Set(17, value); }
            }
            public UInt16 HV0
            {
                get { return GetUShort(18); }
                set { Set(18, value); }
            }
            public UInt16 HV1
            {
                get { return GetUShort(19); }
                set { Set(19, value); }
            }
            public UInt16 HVGK
            {
                get { return GetUShort(20); }
                set { Set(20, value); }
            }
            public UInt16 Z0
            {
                get { return GetUShort(21); }
                set { Set(21, value); }
            }
            public UInt16 Z1
            {
                get { return GetUShort(22); }
                set { Set(22, value); }
            }
            public UInt16 ZGK
            {
                get { return GetUShort(23); }
                set { Set(23, value); }
            }
            public UInt16 Tr0
            {
                get { return GetUShort(24); }
                set { Set(24, value); }
            }
            public UInt16 Tr1
            {
                get { return GetUShort(25); }
                set { Set(25, value); }
            }
            /// <summary>
            /// Word 26 packs three flags: bit 0 is GenSyn, bit 1 GenPow and bit 2 GenPermission.
            /// </summary>
            public bool GenPow
            {
                get { return GetBit(26, 1); }
                set { Set(26, 1, value); }
            }
            public bool GenSyn
            {
                get { return GetBit(26, 0); }
                set { Set(26, 0, value); }
            }
            public bool GenPermission
            {
                get { return GetBit(26, 2); }
                set { Set(26, 2, value); }
            }
            /// <summary>
            /// Words 27 to 30 and word 32 each hold two byte registers, with the first declared of
            /// each pair in the high byte.
            /// </summary>
            public byte GenStat
            {
                get { return GetByte(27, true); }
                set { Set(27, true, value); }
            }
            public byte GenUt
            {
                get { return GetByte(27, false); }
                set { Set(27, false, value); }
            }
            public byte GenTemp
            {
                get { return GetByte(28, true); }
                set { Set(28, true, value); }
            }
            public byte GenIp
            {
                get { return GetByte(28, false); }
                set { Set(28, false, value); }
            }
            public byte GenUSup
            {
                get { return GetByte(29, true); }
                set { Set(29, true, value); }
            }
            public byte GenIt
            {
                get { return GetByte(29, false); }
                set { Set(29, false, value); }
            }
            public byte GenReady
            {
                get { return GetByte(30, true); }
                set { Set(30, true, value); }
            }
            public byte GenMins
            {
                get { return GetByte(30, false); }
                set { Set(30, false, value); }
            }
            public UInt16 GenHours
            {
                get { return GetUShort(31); }
                set { Set(31, value); }
            }
            public byte GenUtSet
            {
                get { return GetByte(32, true); }
                set { Set(32, true, value); }
            }
            public byte ToolStat//Состояние датчиков -- сестовый регистр
            {
                get { return GetByte(32, false); }
                set { Set(32, false, value); }
            }
            /// <summary>
            /// Base layout: the 512 words in index order. Overrides change which words come from
            /// the stream.
            /// </summary>
            public virtual void Load(BinaryReader br)
            {
                for (int i = 0; i < 512; i++)
                    rd[i] = br.ReadUInt16();
            }
            public virtual void Save(BinaryWriter bw)
            {
                for (int i = 0; i < 512; i++)
                    bw.Write(rd[i]);
            }
            /// <summary>
            /// Walks one channel at a time, adding the current width and doubling it after every
            /// TimeChanelTwice channels. With TimeChanelInit 10 and TimeChanelTwice 3, idx 4 gives
            /// 10+10+10+20 = 50. A TimeChanelTwice of 0 doubles after every channel, and an idx of
            /// 0 or less gives 0.
            /// </summary>
            public double GetTime(int idx)
            {// Время в мкс
                double kstep = TimeChanelInit;
                double time = 0;
                int i = 0;
                int j = TimeChanelTwice;
                while (idx > 0)
                {
                    time += kstep;
                    idx--;
                    i++;
                    if (i >= j)
                    {
                        i = 0;
                        kstep *= 2;
                    }
                }
                return time;
            }
            /// <summary>
            /// A TimeChanelInit of 0 keeps the width at 0, so the loop is not entered and 0 is
            /// returned.
            /// </summary>
            public int GetTimeIdx(double time)
            {
                int ret = 0;
                double kstep = TimeChanelInit;
                int i = 0;
                int j = TimeChanelTwice;
                // With TimeChanelInit 10 and TimeChanelTwice 3, time 45 uses up 10, 10 and 10,
                // then stops at 15, which is not above the new width 20, giving 3. Time 30 gives
                // 2, so a value on a boundary falls in the lower channel.
                while (time > kstep && kstep > 0)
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
