/*
 * Builds the binary pieces of an output record: MakeHeader returns a fixed-width text header from
 * well details and the public depth, step and speed fields, and MakeFrame returns one data frame
 * per RegData sample. FixedField pads each header field and encodes it with the code page chosen
 * in the constructor.
 */
using System;
using System.IO;
using System.Text;
using Brideno;

namespace Brideno.Plugins
{
    public class GKS43Writer
    {
        /// <summary>
        /// Index into DataB where the 256 spectrum values begin; the constructor sets it to 33, so
        /// DataB needs at least SpecStart + 256 entries.
        /// </summary>
        public int SpecStart;
        public int StartDepth;
        public int EndDepth;
        public int Step;
        public int Speed;

        private System.Text.Encoding encoding;

        public byte[] MakeFrame(RegData rd)
        {
            MemoryStream memoryStream = new MemoryStream();
            BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
            // Depth is written twice; each BinaryWriter.Write writes raw little-endian bytes with
            // no separators.
            binaryWriter.Write(rd.DepthCM);
            binaryWriter.Write(rd.DepthCM);
            binaryWriter.Write((ushort)rd.DataB[32]);
            binaryWriter.Write((ushort)(rd.Mark.MMPresent ? 1 : 0));
            binaryWriter.Write(rd.DataB[32]);
            // With SpecStart 33, this copies DataB[33] through DataB[288], each as a ushort.
            for (int i = 0; i < 256; i++)
            {
                binaryWriter.Write((ushort)rd.DataB[i + SpecStart]);
            }
            return memoryStream.ToArray();
        }

        public byte[] MakeHeader(WellInfo w)
        {
            MemoryStream memoryStream = new MemoryStream();
            BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
            DateTime now = DateTime.Now;
            // Code page 1251 uses one byte per character, so each field takes exactly its length
            // in bytes and the header totals 400 bytes.
            binaryWriter.Write(FixedField("КАРОТАЖ", 10));
            binaryWriter.Write(FixedField("", 30));
            binaryWriter.Write(FixedField(w.Fld, 20));
            binaryWriter.Write(FixedField(w.Kust, 20));
            binaryWriter.Write(FixedField(w.Well, 10));
            binaryWriter.Write(FixedField(now.ToShortDateString(), 20));
            binaryWriter.Write(FixedField(now.ToShortTimeString(), 20));
            binaryWriter.Write(FixedField("неопределен", 20));
            binaryWriter.Write(FixedField("", 20));
            binaryWriter.Write(FixedField("", 20));
            binaryWriter.Write(FixedField(StartDepth.ToString(), 10));
            binaryWriter.Write(FixedField(EndDepth.ToString(), 10));
            binaryWriter.Write(FixedField("", 20));
            binaryWriter.Write(FixedField(Step.ToString(), 10));
            binaryWriter.Write(FixedField("", 40));
            binaryWriter.Write(FixedField(Speed.ToString(), 10));
            binaryWriter.Write(FixedField("", 10));
            binaryWriter.Write(FixedField(w.Operator, 20));
            binaryWriter.Write(FixedField("", 20));
            binaryWriter.Write(FixedField("", 20));
            binaryWriter.Write(FixedField(w.Operator, 40));
            return memoryStream.ToArray();
        }

        private byte[] FixedField(string text, int length)
        {
            // Text is cut to length - 1 characters, so every field ends with at least one space.
            // For example, "ABCDEFGHIJK" with length 10 becomes "ABCDEFGHI" followed by one space.
            // A null text throws here.
            if (text.Length > length - 1)
            {
                text = text.Substring(0, length - 1);
            }
            text += "";
            while (text.Length < length)
            {
                text += " ";
            }
            return encoding.GetBytes(text);
        }

        public GKS43Writer()
        {
            SpecStart = 33;
            Step = 10;
            // FixedField depends on this encoding being set.
            encoding = Encoding.GetEncoding(1251);
        }
    }
}
