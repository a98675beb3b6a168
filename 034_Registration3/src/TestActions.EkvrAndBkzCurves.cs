/*
 * Fills the shared Registration.Planshet with generated line curves and saves it, and also holds
 * binary helpers. Each curve builder passes the planshet's curves to ClearCurves, adds one
 * LineCurve per entry of a fixed table, and calls Save once at the end. The helpers repack integer
 * bits, read a 32-bit word as a float, skip record fields, and splice a file header onto another
 * file's records.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Brideno.Registration;

namespace Registration3
{
    public abstract partial class TestActions
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void MakeEKVRCurves()
        {
            string[] mnemonics =
            [
                "MRE001", "MRE002", "MRE003", "MRE004", "MRE005", "MRE006", "MRE007", "MRE008", "MRE009", "MRE010",
                "MRE011", "MRE012", "MRE013", "MRE014", "MRE015", "MRE016", "MRE017", "MRE018", "MRE019", "MRE020",
                "MRE021", "MRE022", "MRE023", "MRE024", "MRE025", "MRE026", "MRE027", "MRE028", "MRE029", "MRE030",
                "MRE031", "MRE032", "MRE033", "MRE034", "MRE035", "MRE036", "MRE037", "MRE038", "MRE039", "MRE040",
                "MRE041", "MRE57", "MRE58", "MRE59", "MRE042", "MRE043", "MRE63", "MRE65", "MRE66", "MRE67",
                "MRE69", "MRE70", "MRE71", "MRE73", "MRE74", "MRE75"
            ];
            string[] resolutions = ["MRE3", "MRE4", "MRE5", "MRE6", "MRE7", "MRE9", "MRE10", "MRE11", "MRE13", "MRE14", "MRE15", "MRE17", "MRE18", "MRE19", "MRE21", "MRE22", "MRE23", "MRE25", "MRE26", "MRE27", "MRE29", "MRE30", "MRE31", "MRE33", "MRE34", "MRE35", "MRE37", "MRE38", "MRE39", "MRE41", "MRE42", "MRE43", "MRE45", "MRE46", "MRE47", "MRE49", "MRE50", "MRE51", "MRE53", "MRE54", "MRE55", "MRE57", "MRE58", "MRE59", "MRE61", "MRE62", "MRE63", "MRE65", "MRE66", "MRE67", "MRE69", "MRE70", "MRE71", "MRE73", "MRE74", "MRE75"];
            var planshet = Registration.Planshet;
            ClearCurves(planshet.Curves);
            // The loop bound comes from resolutions, and both arrays hold 56 entries, so each index
            // pairs a mnemonic with its resolution.
            for (int i = 0; i < resolutions.Length; i++)
            {
                string signature = mnemonics[i];
                // Road groups curves seven at a time by integer division: indices 0 to 6 get road
                // 1, index 7 gets road 2, and the last index, 55, gets road 8.
                LineCurve lineCurve = new()
                {
                    Signature = "Полоса МРЕ за №_" + signature,
                    Comment = "Разрешение = " + resolutions[i].ToLower(),
                    Mnemonic = mnemonics[i],
                    Road = 1 + i / 7
                };
                planshet.Curves.Add(lineCurve);
            }
            planshet.Save();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void MakeBkzCurves()
        {
            var planshet = Registration.Planshet;
            ClearCurves(planshet.Curves);
            // There are 22 entries. Each string is used as the signature and the mnemonic, and in
            // lowercase as the comment suffix; Road keeps its default.
            string[] signatures =
            [
                "БКЗ-1", "БКЗ-2", "БКЗ-3", "БКЗ-4", "БКЗ-5м", "БКЗ-6", "БКЗ-7", "БКЗ-8", "БКЗ-9", "БКЗ-10",
                "БКЗ-11", "ОНЗ-1", "ОНЗ-2", "ОНЗ-3", "ОНЗ-ОА-1м", "ОНЗ-ОА-2", "ОНЗ-R", "ОНЗ-Ц", "ОНЗ-КЗ1", "ОНЗ-КЗ2",
                "ОНЗ-М1", "ОНЗ-М2"
            ];
            foreach (var signature in signatures)
            {
                LineCurve lineCurve = new()
                {
                    Signature = signature,
                    Comment = "Разрешение = " + signature.ToLower(),
                    Mnemonic = signature,
                };
                planshet.Curves.Add(lineCurve);
            }
            planshet.Save();
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Double EncodePackedBits(Double a)
        {
            // NaN has no integer value, so it is returned as it is instead of being cast.
            if (double.IsNaN(a))
            {
                return a;
            }

            int intA = (int)a;
            // Keeps bits 0-5, moves bits 7-13 down one place and bit 15 down two, and drops bit 6,
            // bit 14 and all bits above 15. For 0x80C1 the parts are 0x01, 0x40 and 0x2000, which
            // gives 0x2041 (8257).
            return (ushort)((intA & 0b111111) | ((intA & 0b11111110000000) >> 1) | ((intA & 0x8000) >> 2));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Double FloatFromBits(Double a)
        {
            byte[] array = BitConverter.GetBytes((UInt32)a);
            if (!BitConverter.IsLittleEndian)
            {
                Array.Reverse(array); // Keep little-endian byte order
            }

            // Swaps the two bytes inside each 16-bit half; ReadSingle then reads them
            // little-endian. For example, 0x803F0000 has bytes 00 00 3F 80, which become 00 00 80
            // 3F and read as 1.0f.
            byte[] swappedBytes = new byte[4]
            {
                array[1],
                array[0],
                array[3],
                array[2]
            };
            var readerSwapped = new BinaryReader(new MemoryStream(swappedBytes));
            readerSwapped.BaseStream.Seek(0, SeekOrigin.Begin);
            return readerSwapped.ReadSingle();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int FindSmallestInt(int[] args)
        {
            // Sorts in ascending order and takes the first element, so an empty array yields 0
            // instead of throwing.
            return (from x in args orderby x
                select x).FirstOrDefault();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ReadBinaryRecord(object a)
        {
            var binaryReader = new BinaryReader(new MemoryStream((byte[])a));

            // Reads and discards 34 bytes laid out as 12+6+2+4+2+8, then moves 512 bytes further,
            // ending at offset 546. The argument must be a byte array, and the fixed-size reads
            // throw if the array ends early.
            binaryReader.ReadBytes(12);
            binaryReader.ReadBytes(6);
            binaryReader.ReadUInt16();
            binaryReader.ReadUInt32();
            binaryReader.ReadUInt16();
            binaryReader.ReadDouble();

            binaryReader.BaseStream.Seek(512, SeekOrigin.Current);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ImportFileFromDialog()
        {
            OpenFileDialog headerDialog = new();
            // Cancelling either dialog returns before any file is opened.
            if (headerDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            OpenFileDialog recordsDialog = new();
            if (recordsDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            using FileStream fileStream = new(headerDialog.FileName, FileMode.OpenOrCreate);
            using FileStream input = File.OpenRead(recordsDialog.FileName);

            BinaryReader headerReader = new(fileStream);
            BinaryReader binaryReader = new(input);
            // OpenOrCreate creates an empty file for a missing path, and this read then returns
            // fewer than 1024 bytes, possibly none.
            byte[] bytes = headerReader.ReadBytes(1024);

            WriteBytes(bytes);

            // The records file's own first 1024 bytes are skipped, so only the header from the
            // first file comes before the records.
            binaryReader.ReadBytes(1024);

            using FileStream output = File.Create("output.bin");
            BinaryWriter binaryWriter = new(output);
            binaryWriter.Write(bytes);

            while (input.Position < input.Length)
            {
                // ReadBytes returns a shorter array at the end of the stream, so a final partial
                // block is still written.
                byte[] block = binaryReader.ReadBytes(586);
                binaryWriter.Write(block);
            }
        }
    }
}
