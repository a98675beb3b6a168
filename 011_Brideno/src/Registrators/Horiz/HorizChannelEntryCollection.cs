/*
 * Holds an ordered list of channel entries that together describe one data frame, and decodes a
 * raw frame into 16-bit words. The collection hands each entry the bytes from a running offset.
 * Each entry then slices off Count copies of ChSizeBytes and decodes each copy through
 * ProcessDataOneCh, except Acoustic7Bit, which uses its own ReadData. Output keeps entry order, so
 * TotalWordCount and TotalFrameSizeBytes size the decoded and raw frames as long as each decoder
 * returns ResultWordCountPerCh words per copy. Through IItemsCollection it also supplies new
 * items, clones and name lookup to an item editor.
 */
using Brideno.Control;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Brideno.Registrators.Horiz
{
    /// <summary>
    /// XmlInclude registers these concrete types with XmlSerializer, so a list typed as the
    /// abstract HorizChannelEntry can be written and read back with each element's runtime type.
    /// </summary>
    [System.Xml.Serialization.XmlInclude(typeof(Acoustic7Bit))]
    [System.Xml.Serialization.XmlInclude(typeof(OneByte))]
    [System.Xml.Serialization.XmlInclude(typeof(Acoustic_12Bit_2in3))]
    [System.Xml.Serialization.XmlInclude(typeof(SAP_10bit_2in3))]
    [System.Xml.Serialization.XmlInclude(typeof(TwoBytes7BitSig))]
    [System.Xml.Serialization.XmlInclude(typeof(TwoBytes8BitSig))]
    [System.Xml.Serialization.XmlInclude(typeof(TwoBytes8BitUnSig))]
    [System.Xml.Serialization.XmlInclude(typeof(TwoBytes7BitUnSig))]
    [System.Xml.Serialization.XmlInclude(typeof(ThreeBytes7Bit))]
    public class HorizChannelEntryCollection : IItemsCollection
    {
        /// <summary>
        /// Entry order is the byte order of the frame: ReadData and both totals walk this list
        /// front to back.
        /// </summary>
        private List<HorizChannelEntry> entries = new();

        public ushort[] ReadData(byte[] data)
        {
            var res = new List<ushort>();
            var offset = 0;

            foreach (var c in entries)
            {
                // Each entry gets a copy of every byte from its offset to the end and reads only
                // its own slice; the offset then moves past exactly TotalByteCount bytes. A frame
                // shorter than TotalFrameSizeBytes leaves a later entry a short or empty array,
                // which the decoders index directly.
                res.AddRange(c.ReadData(data.Skip(offset).ToArray()));
                offset += c.TotalByteCount;
            }

            return res.ToArray();
        }

        public int TotalWordCount
        {
            // Example: a HorizChannelEntry_SignalData with Count 3 (3 words, 6 bytes) plus a
            // SAP_10bit_2in3 with Count 2 (8 words, 24 bytes) gives 11 words here and 30 bytes in
            // TotalFrameSizeBytes.
            get => entries.Select(c => c.TotalWordCount).Sum();
        }

        public int TotalFrameSizeBytes
        {
            get => entries.Select(c => c.TotalByteCount).Sum();
        }

        public List<HorizChannelEntry> Collection
        {
            // The getter returns the live list and the setter adopts the caller's list, so edits
            // on either side change what ReadData decodes.
            get
            {
                return entries;
            }
            set
            {
                entries = value;
            }
        }

        public bool DataTypeSupported(Type type)
        {
            if (type == typeof(List<HorizChannelEntry>))
            {
                return true;
            }
            if (type == typeof(IEnumerable<HorizChannelEntry>))
            {
                return true;
            }
            if (type == typeof(IList<HorizChannelEntry>))
            {
                return true;
            }
            if (type == typeof(IList))
            {
                return true;
            }
            return false;
        }

        public IList GetList()
        {
            return entries;
        }

        public IItemsCollection Clone()
        {
            // Builds a new list of each entry's Clone() result, so reordering the copy leaves this
            // list alone. The cast requires Clone to return a HorizChannelEntry.
            return new HorizChannelEntryCollection
            {
                entries = entries.Select(c => (HorizChannelEntry)c.Clone()).ToList()
            };
        }

        public object NewItem()
        {
            // A new entry starts with Count 0, so it adds no bytes or words until Count is set.
            return new HorizChannelEntry_SignalData();
        }

        public string CollectionName { get => "Каналы "; }

        public void SomePropertyChanged(PropertyValueChangedEventArgs e)
        {
        }

        public object GetItem(string name)
        {
            // Returns the first entry whose Name matches, or null if none does; when names are
            // duplicated, later entries can't be reached this way.
            return entries.FirstOrDefault(c => c.Name == name);
        }
    }

    public abstract class HorizChannelEntry : IHasName
    {
        [DisplayName("Точка записи, м")]
        public decimal RecPointМ { get; set; }

        [DisplayName("Название канала")]
        public string Name { get; set; }

        [DisplayName("Количество экземпляров канала")]
        public int Count { get; set; }

        [DisplayName("Общее количество выходных слов")]
        public int TotalWordCount
        {
            // Copies times words per copy: Count 4 of a 2-word type gives 8.
            get => ResultWordCountPerCh * Count;
        }

        [DisplayName("Общее количество байт")]
        public int TotalByteCount
        {
            get => ChSizeBytes * Count;
        }

        [DisplayName("Размер входных данных (байт)")]
        public abstract int ChSizeBytes { get; }

        [DisplayName("Количество выходных слов на канал")]
        public abstract int ResultWordCountPerCh { get; }

        [DisplayName("Тип канала")]
        public string TypeName { get => this.GetType().Name; }

        public override string ToString()
        {
            return Name;
        }

        public virtual ushort[] ReadData(byte[] buf)
        {
            var res = new List<ushort>();

            // Copy i is the slice starting at i * ChSizeBytes. A Count of 0 or less yields an
            // empty result, and Take returns fewer bytes when buf is short.
            for(int i = 0; i < Count; ++i)
            {
                res.AddRange(ProcessDataOneCh(buf.Skip(i * ChSizeBytes).Take(ChSizeBytes).ToArray()));
            }

            return res.ToArray();
        }

        protected abstract ushort[] ProcessDataOneCh(byte[] buf);
    }

    public abstract class AcousticBase : HorizChannelEntry
    {
        [DisplayName("Смещение нуля")]
        public int ZeroShift { get; set; }

        protected override ushort[] ProcessDataOneCh(byte[] buf)
        {
            // The decoder sees ChSizeBytes - ZeroShift bytes. Skip with a zero or negative count
            // drops nothing.
            return this.ProcessDataOneChAc(buf.Skip(ZeroShift).ToArray());
        }

        protected abstract ushort[] ProcessDataOneChAc(byte[] buf);
    }

    public class Acoustic_12Bit_2in3: AcousticBase
    {
        public override int ChSizeBytes
        {
            get => 3;
        }

        public override int ResultWordCountPerCh
        {
            get => 2;
        }
        
        protected override ushort[] ProcessDataOneChAc(byte[] buf)
        {
            var d0 = new BinaryRecord(buf[0]);
            var d1 = new BinaryRecord(buf[1]);
            var d2 = new BinaryRecord(buf[2]);

            // Word 0 is built from indexes 7 and 6 of byte 0, indexes 5, 4 and 3 of byte 1, and
            // index 3 of byte 2. Word 1 is built from indexes 5 and 4 of byte 0, indexes 3 and 2
            // of byte 1, and indexes 6, 5, 0 and 7 of byte 2.
            return new ushort[2] {
                (ushort)((d0[7] << 11) + (d0[6] << 5) + (d1[5] << 10) + (d1[4]       << 4) +  d1[3]        + (d2[3]  << 9)),
                (ushort)((d0[5] << 11) + (d0[4] << 5) + (d1[3] << 10) + (d1[2]       << 4) + (d2[6]  << 3) + (d2[5] << 2) + (d2[0] << 1) + d2[7]) };
        }

    }

    public class SAP_10bit_2in3 : AcousticBase
    {
        public override int ChSizeBytes
        {
            get => 3 * 4;
        }

        public override int ResultWordCountPerCh
        {
            get => 1 * 4;
        }

        protected override ushort[] ProcessDataOneChAc(byte[] buf)
        {
            // The empty BinaryRecord[12] only supplies twelve indexes; each element becomes a
            // record of the byte at that index.
            var records = new BinaryRecord[12].Select((v, i) => new BinaryRecord(buf[i])).ToArray();
            
            // k1[i] is a per-output offset gathered from bytes i, 2 + i, 3 + i, 6 + i and 9 + i,
            // less 8. Outputs 1 and 3 are lowered by a further 1024.
            var k1 = new int[4]
            {
               (records[6 + 0][7] << 9) + (records[ 2 + 0][3] << 8) + (records[0 + 0][7] << 7) + (records[0 + 0][6] << 6) + (records[3 + 0][5] << 5) + (records[9 + 0][1] << 4) + (records[3 + 0][4] << 3) + (records[3 + 0][3] << 2) + (records[9 + 0][0] << 1) + records[9 + 0][7] - 8,
               (records[6 + 1][7] << 9) + (records[ 2 + 1][3] << 8) + (records[0 + 1][7] << 7) + (records[0 + 1][6] << 6) + (records[3 + 1][5] << 5) + (records[9 + 1][1] << 4) + (records[3 + 1][4] << 3) + (records[3 + 1][3] << 2) + (records[9 + 1][0] << 1) + records[9 + 1][7] - 8 - 1024,
               (records[6 + 2][7] << 9) + (records[ 2 + 2][3] << 8) + (records[0 + 2][7] << 7) + (records[0 + 2][6] << 6) + (records[3 + 2][5] << 5) + (records[9 + 2][1] << 4) + (records[3 + 2][4] << 3) + (records[3 + 2][3] << 2) + (records[9 + 2][0] << 1) + records[9 + 2][7] - 8,
               (records[6 + 3][7] << 9) + (records[ 2 + 3][3] << 8) + (records[0 + 3][7] << 7) + (records[0 + 3][6] << 6) + (records[3 + 3][5] << 5) + (records[9 + 3][1] << 4) + (records[3 + 3][4] << 3) + (records[3 + 3][3] << 2) + (records[9 + 3][0] << 1) + records[9 + 3][7] - 8 - 1024,
            };
            // Outputs 0 and 1 add the signal to k1; outputs 2 and 3 subtract it.
            var k2 = new int[4] { 1, 1, -1, -1 };

            // When the top bit of byte 2 is set, it is forced on in bytes 2, 5, 8 and 11;
            // otherwise the bytes are used unchanged.
            var channels = new BinaryRecord[12].Select((v, i) => new BinaryRecord((buf[2] & 0x80) > 0 && (i % 3) == 2 ? (buf[i] | 0x80) : buf[i])).ToArray();

            var res = new int[4];

            for (int i = 0; i < 4; ++i)
            {
                // Output i reads its own three bytes, 3 * i to 3 * i + 2, so the four outputs
                // cover bytes 0..11.
                var N = i;
                int iSignal = (channels[N * 3 + 0][6] << 8) + (channels[N * 3 + 0][5] << 7) + (channels[N * 3 + 0][4] << 6) + (channels[N * 3 + 0][3] << 5) +
                              (channels[N * 3 + 1][2] << 4) + (channels[N * 3 + 1][1] << 3) + (channels[N * 3 + 1][0] << 2) + (channels[N * 3 + 2][0] << 1) + channels[N * 3 + 2][1];

                // Values above 512 drop by 1024, so 600 becomes -424 while 512 stays 512.
                if (iSignal > 512)
                {
                    res[i] = iSignal - 1024;
                }
                else
                {
                    res[i] = iSignal;
                }
            }

            var ch1 = new short[4];

            for (int i = 0; i < 4; ++i)
            {
                var temp = k2[i] * res[i] + k1[i];
                // Integer division truncates toward zero, so -100 becomes -9600 / 256 = -37. The
                // next step lifts any negative result by 64, giving 27.
                temp = (temp * 96) / 256;
                if (temp < 0)
                {
                    temp += 64;
                }
                ch1[i] = (short)temp;

                if (i == 0 || i == 2)
                {
                    // Outputs 0 and 2 are then offset by 1000 and divided by 32, again toward
                    // zero, so 27 becomes -973 / 32 = -30.
                    ch1[i] = (short)((ch1[i] - 1000) / 32);
                }
            }

            // In an unchecked context a negative short keeps its bit pattern as a ushort, so -30
            // becomes 65506.
            return ch1.Select(v => (ushort)v).ToArray();
        }

    }

    public class Acoustic7Bit : AcousticBase
    {
        public override int ChSizeBytes
        {
            get => 5;
        }

        public override int ResultWordCountPerCh
        {
            get => 4;
        }


        /// <summary>
        /// This override reads sub-channels 4, 3, 2 and 1 of each copy, in that order, giving
        /// ResultWordCountPerCh words per copy, and ignores ZeroShift.
        /// </summary>
        public override ushort[] ReadData(byte[] buf)
        {
            var res = new List<ushort>();

            for (var i = 0; i < Count; i++)
            {
                var b = new List<ushort>();

                // chunk is deferred, so each of the four ToArray calls re-reads the same bytes of
                // copy i.
                var chunk = buf.Skip(i * ChSizeBytes).Take(ChSizeBytes);
                for (var ii = 4; ii > 0; ii--)
                {
                    b.Add(Jro(chunk.ToArray(), ii));
                }
                res.AddRange(b);
            }

            return res.ToArray();
        }


        protected override ushort[] ProcessDataOneChAc(byte[] b)
        {
            var ch1 = Jro(b, 1);
            var ch2 = Jro(b, 2);
            var ch3 = Jro(b, 3);
            var ch4 = Jro(b, 4);
            return [ch1, ch2, ch3, ch4];
        }

        private ushort Jro(byte[] b, int ch)
        {
            // Sub-channel ch takes its data from byte ch with the top bit masked off, and its
            // extra bit from index ch - 1 of byte 0.
            var d = new BinaryRecord(b[ch]&0b1111111);
            var c = new BinaryRecord(b[0]);

            // k is added rather than placed, so for ch 3 (4 plus c[2]) it adds into the data bits
            // that start at shift 2.
            var k = ((ch - 1) * 2) + c[ch - 1];

            var temp = (d[6] << 8) + (d[5] << 7) + (d[4] << 6) + (d[3] << 5) + (d[2] << 4) + (d[1] << 3) + (d[0] << 2) + k;

            // Truncating scale by 96/256: 400 becomes 38400 / 256 = 150.
            return (ushort)((temp * 96) / 256);
        }
    }

    public class TwoBytes7BitUnSig : HorizChannelEntry
    {
        public override int ChSizeBytes
        {
            get => 2;
        }

        public override int ResultWordCountPerCh
        {
            get => 1;
        }


        protected override ushort[] ProcessDataOneCh(byte[] b)
        {
            var l = new BinaryRecord(b[1]);
            var h = new BinaryRecord(b[0]);

            // Index 6 of b[1] goes to bit 0, indexes 0 to 5 of b[0] to shifts 7 to 12, and index 0
            // of b[1] to shift 13.
            var temp = (l[0] << 13) + (h[5] << 12) + (h[4] << 11) + (h[3] << 10) + (h[2] << 9) + (h[1] << 8) + (h[0] << 7) + l[6];
            return [(ushort)temp];
        }
    }

    public class TwoBytes7BitSig: TwoBytes7BitUnSig
    {
        protected override ushort[] ProcessDataOneCh(byte[] b)
        {
            var l = new BinaryRecord(b[1]);
            var h = new BinaryRecord(b[0]);

            // Subtracts 32768 and reinterprets unchecked, so an assembled 0 gives 32768, and 100
            // gives -32668, stored as 32868.
            var temp = unchecked((ushort)(short)(((l[0] << 13) + (h[5] << 12) + (h[4] << 11) + (h[3] << 10) + (h[2] << 9) + (h[1] << 8) + (h[0] << 7) + l[6]) - 32768));
            return [(ushort)temp];
        }
    }
}
