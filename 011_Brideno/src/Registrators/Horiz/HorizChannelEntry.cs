/*
 * Decoders for single channel copies. Each class fixes how many input bytes one copy takes and how
 * many 16-bit words it yields, and its ProcessDataOneCh turns one such byte slice into those
 * words. HorizChannelEntry.ReadData cuts the frame into Count slices of ChSizeBytes and calls
 * these overrides once per slice, so both size properties must match what ProcessDataOneCh reads
 * and returns.
 */
using System.ComponentModel;

namespace Brideno.Registrators.Horiz
{
    public class HorizChannelEntry_SignalData : HorizChannelEntry
    {
        [DisplayName("Размер входных данных (байт)")]
        public override int ChSizeBytes
        {
            get => 2;
        }

        [DisplayName("Количество выходных слов на канал")]
        public override int ResultWordCountPerCh
        {
            get => 1;
        }

        protected override ushort[] ProcessDataOneCh(byte[] buf)
        {
            // Big-endian: buf[0] is the high byte, so {0x12, 0x34} gives 0x1234.
            return new ushort[] { (ushort)((buf[0] << 8) + buf[1]) };
        }
    }

    public class OneByte : HorizChannelEntry
    {
        public override int ChSizeBytes
        {
            get => 1;
        }

        public override int ResultWordCountPerCh
        {
            get => 1;
        }

        protected override ushort[] ProcessDataOneCh(byte[] b)
        {
            var rawRecord = new BinaryRecord(b[0]);
            // When rawRecord[0] exceeds 1, XOR 127 inverts the low seven bits of Value; otherwise
            // the byte is used as is.
            var decodedRecord = new BinaryRecord((rawRecord[0] > 1) ? rawRecord.Value ^ 127 : rawRecord.Value);
            // Rebuilds a 7-bit value in which index 7 weighs 1, index 6 weighs 2, and so on up to
            // index 1 weighing 64; % 2 reduces each indexer value to its parity.
            var res = decodedRecord[7] % 2 + 2 * (decodedRecord[6] % 2) + 4 * (decodedRecord[5] % 2) + 8 * (decodedRecord[4] % 2) + 16 * (decodedRecord[3] % 2) + 32 * (decodedRecord[2] % 2) + 64 * (decodedRecord[1] % 2);

            return [(ushort)res];
        }
    }


    public class HorizChannelEntry_SapData : HorizChannelEntry
    {
        public override int ChSizeBytes
        {
            get => 3;
        }

        public override int ResultWordCountPerCh
        {
            get => 1;
        }

        protected override ushort[] ProcessDataOneCh(byte[] buf)
        {
            // Little-endian, with buf[0] as the lowest byte.
            return new ushort[] { (ushort)(buf[0] + (buf[1]<<8) + (buf[2]<<16)) };
        }
    }

    public class TwoBytes8BitSig : HorizChannelEntry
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
            // Subtracts 32768 from the big-endian value and wraps unchecked, so {0x80, 0x00} gives
            // 0 and {0x00, 0x01} gives -32767, stored as 0x8001.
            return [(ushort)unchecked((ushort)((b[0] << 8) + b[1] - 32768))];
        }
    }

    public class TwoBytes8BitUnSig : HorizChannelEntry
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
            return [(ushort)((b[0] << 8) + b[1])];
        }
    }

    public class ThreeBytes7Bit : HorizChannelEntry
    {
        public override int ChSizeBytes
        {
            get => 3;
        }

        public override int ResultWordCountPerCh
        {
            get => 1;
        }


        protected override ushort[] ProcessDataOneCh(byte[] b)
        {
            var l = new BinaryRecord(b[2]);
            var m = new BinaryRecord(b[1]);
            var h = new BinaryRecord(b[0]);

            var temp = (l[1] << 20) + (l[0] << 19) + (h[5] << 18) + (h[4] << 17) + (h[3] << 16) + (h[2] << 15) + (h[1] << 14) + (h[0] << 13) + (m[6] << 12) + (m[5] << 11) + (m[4] << 10) + (m[3] << 9) + (m[2] << 8) + (m[1] << 7) + (m[0] << 6) + l[2];

            // The mask and the ushort cast keep only bits 0 to 15 of the assembled value.
            return [(ushort)(temp & 0xffff)];
        }
    }
}
