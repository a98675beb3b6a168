/*
 * Writes a fixed-layout binary header to "Header.dwl" in the working directory. MakeHeader starts
 * at byte 524 and writes space-padded code page 866 text fields taken from
 * WellInfo.CurrentWellInfo and the clock. It then skips gaps, writes 16-bit integers and 32-bit
 * floats, and ends with a length-prefixed string. PadToLength fixes each text field's width, and
 * GetCoordinatePair supplies the float pairs.
 */
using System;
using System.IO;
using System.Text;
using Brideno;

namespace Registration3
{
    public class MID_HEADER
    {
        public static void MakeHeader()
        {
            // OpenWrite does not truncate, so any bytes the code skips keep whatever an existing
            // file already held there.
            using (FileStream fileStream = File.OpenWrite("Header.dwl"))
            {
                BinaryWriter binaryWriter = new BinaryWriter(fileStream);
                WellInfo currentWellInfo = WellInfo.CurrentWellInfo;
                // Offset 512 plus the 12-byte skip puts the first text field at byte 524.
                fileStream.Position = 512;
                fileStream.Seek(12, SeekOrigin.Current);
                binaryWriter.Write(PadToLength("DEV_LOG_MSTFILE", 40));
                binaryWriter.Write(PadToLength(currentWellInfo.Fld, 40));
                binaryWriter.Write(PadToLength(currentWellInfo.Well, 10));
                // The date text depends on the culture, so PadToLength forces it to exactly 11
                // bytes.
                binaryWriter.Write(PadToLength(DateTime.Now.ToShortDateString(), 11));
                binaryWriter.Write(PadToLength(currentWellInfo.Operator, 16));
                binaryWriter.Write(PadToLength(DateTime.Now.ToShortTimeString(), 9));
                binaryWriter.Write(PadToLength(DateTime.Now.AddHours(1.0).ToShortTimeString(), 9));
                fileStream.Seek(4, System.IO.SeekOrigin.Current);
                fileStream.Seek(4, System.IO.SeekOrigin.Current);
                fileStream.Seek(4, System.IO.SeekOrigin.Current);
                binaryWriter.Write((short)0);
                binaryWriter.Write((short)0);
                // Every key yields {1, 0}, so index 0 holds 1 and index 1 holds 0 in all four
                // arrays.
                float[] array = GetCoordinatePair("101");
                float[] array2 = GetCoordinatePair("102");
                float[] array3 = GetCoordinatePair("103");
                float[] array4 = GetCoordinatePair("104");
                fileStream.Seek(2, System.IO.SeekOrigin.Current);
                binaryWriter.Write((short)16);
                binaryWriter.Write((short)5);
                binaryWriter.Write((short)54);
                fileStream.Seek(4, System.IO.SeekOrigin.Current);
                binaryWriter.Write(0f);
                binaryWriter.Write(array[1]);
                binaryWriter.Write(array[0]);
                binaryWriter.Write(array2[1]);
                binaryWriter.Write(array2[0]);
                binaryWriter.Write(array3[0]);
                binaryWriter.Write((short)0);
                binaryWriter.Write(0f);
                binaryWriter.Write(1f);
                binaryWriter.Write(array4[0]);
                binaryWriter.Write(array4[1]);
                fileStream.Seek(290, SeekOrigin.Current);
                // BinaryWriter writes a one-byte length prefix (17) and then the UTF-8 bytes,
                // unlike the fixed-width fields above.
                binaryWriter.Write("plane coordinates");
            }
        }

        private static float[] GetCoordinatePair(string key)
        {
            // The key is ignored, and every call returns a new array.
            return new float[2]
            {
            1f,
            0f
            };
        }

        /// <summary>
        /// Writes only the raw code page 866 bytes, with no length prefix or padding.
        /// </summary>
        private static void WriteEncodedString(BinaryWriter writer, string text)
        {
            Encoding encoding = Encoding.GetEncoding(866);
            writer.Write(encoding.GetBytes(text));
        }

        /// <summary>
        /// Truncates or right-pads with spaces by character count. Code page 866 is single-byte, so
        /// "ABC" at length 5 gives the 5 bytes of "ABC  ". A null text throws at text.Length.
        /// </summary>
        private static byte[] PadToLength(string text, int length)
        {
            Encoding encoding = Encoding.GetEncoding(866);
            if (text.Length > length)
            {
                text = text.Substring(0, length);
            }
            while (text.Length < length)
            {
                text = text + " ";
            }
            return encoding.GetBytes(text);
        }
    }
}
