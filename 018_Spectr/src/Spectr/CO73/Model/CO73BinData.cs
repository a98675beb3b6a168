/*
 * One record of the binary file: a register block, two BinChannelCO73 channels and a BinGkC073
 * block. Load and Save visit them in the same order, which fixes the record layout that Size
 * measures in bytes at 2 bytes per word. The Get methods copy a block into a new SpecData or
 * TimeData with a fixed scale. The Set methods copy back, truncating each value to ushort and
 * stopping at the shorter of the block and the data.
 */
using System.IO;

namespace Spectr.CO73.Model
{
    public class CO73BinData
    {
        public BinRegistersCO73 regs = new BinRegistersCO73();
        private BinChannelCO73 chan0 = new BinChannelCO73();
        private BinChannelCO73 chan1 = new BinChannelCO73();
        private BinGkC073 chanGk = new BinGkC073();
        public static int Size { get { return 2 * (1024 + 2 * (8192 + 2048) + 1024); } }
        public TimeData GetTime(int spec)
        {
            // A spec of 0 selects chan0, and any other value selects chan1.
            BinChannelCO73 chan = spec == 0 ? chan0 : chan1;
            int count = chan.GetTimeCount();
            TimeData ret = new TimeData { Data = new double[count] };
            ret.Scale0 = 1;
            // A ScaleStep of 2048 equals the channel count, so the width never doubles inside the
            // array and CToE(i) is simply i.
            ret.ScaleStep = 2048;
            for (int i = 0; i < count; i++)
            {
                ret[i] = chan.GetTime(i);
            };
            return ret;
        }

        public void SetTime(int spec, SpecData data)
        {
            int dlen = data.Length;
            BinChannelCO73 chan = spec == 0 ? chan0 : chan1;
            int count = chan.GetTimeCount();
            for (int i = 0; i < count && i < dlen; i++)
            {
                // The cast drops the fraction, so 12.7 is stored as 12.
                chan.SetTime(i, (ushort)data[i]);
            }
        }

        public SpecData GetE(int spec, int specidx)
        {
            BinChannelCO73 chan = spec == 0 ? chan0 : chan1;
            int count = chan.GetECount();
            SpecData ret = new SpecData { Data = new double[count] };
            ret.Scale0 = 0.0;
            ret.ScaleStep = 11.15;
            for (int i = 0; i < count; i++)
            {
                // A specidx outside 0 to 7 yields 1024 zeros because the channel getter rejects
                // it.
                ret[i] = chan.GetE(specidx, i);
            }
            ;
            return ret;
        }
        public void SetE(int spec, int specidx, SpecData data)
        {
            int dlen = data.Length;
            BinChannelCO73 chan = spec == 0 ? chan0 : chan1;
            int count = chan.GetECount();
            for (int i = 0; i < count && i < dlen; i++)
            {
                chan.SetE(specidx, i, (ushort)data[i]);
            }
        }
        public SpecData GetGk()
        {
            int count = chanGk.GetCount();
            SpecData ret = new SpecData { Data = new double[count] };
            ret.Scale0 = 0.0;
            ret.ScaleStep = 14.6;
            for (int i = 0; i < count; i++)
            {
                ret[i] = chanGk.GetE(i);
            }
            ;
            return ret;
        }
        public void SetGk(SpecData data)
        {
            int dlen = data.Length;
            int count = chanGk.GetCount();
            for (int i = 0; i < count && i < dlen; i++)
            {
                chanGk.SetE(i, (ushort)data[i]);
            }
        }
        public void Load(BinaryReader br)
        {
            regs.Load(br);
            chan0.Load(br);
            chan1.Load(br);
            chanGk.Load(br);
        }
        public void Save(BinaryWriter bw)
        {
            regs.Save(bw);
            chan0.Save(bw);
            chan1.Save(bw);
            chanGk.Save(bw);
        }
    }
}
