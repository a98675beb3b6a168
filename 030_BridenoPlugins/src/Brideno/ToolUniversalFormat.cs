/*
 * Builds a binary tool-data file made of a text header followed by fixed-size frames. AddHeader
 * and AddFrame only buffer data in memory, as a shared StringBuilder and a list of serialized
 * frames, so they can be called in any order. Write then emits three Int32 lengths, the header
 * bytes and every frame. TestRead walks a file in that same layout.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace Brideno
{
    public class ToolUniversalFormat
    {
        /// <summary>
        /// Byte count of one frame's tool data. AddFrame checks data against it and TestRead
        /// divides it by 2 to get the number of UInt16 values.
        /// </summary>
        private int framelength;
        private int CountFrames;
        StringBuilder header;
        List<byte[]> frames;

        public ToolUniversalFormat(int toolFrameSize)
        {
            header = new StringBuilder();
            frames = new List<byte[]>();
            framelength = toolFrameSize;
        }

        public void AddHeader(string[] lines, WellInfo wi)
        {
            header.AppendLine();

            if (lines != null)
                foreach(var line in lines) header.AppendLine(line);

            header.AppendLine("Date: " + DateTime.Now.ToShortDateString());
            header.AppendLine("Time: " + DateTime.Now.ToLongTimeString());

            // Each well-info entry becomes a "key = value" line after the date and time.
            var dic = wi.GetWellInfoData();
            foreach(var k in dic.Keys)
            {
                header.AppendLine(k + " = " + dic[k]);
            }
        }

        public void AddFrame(double depth, double speed, DateTime time, UInt16[] data)
        {
            // For example, toolFrameSize 8 accepts exactly 4 UInt16 values.
            if (data.Length*2 != framelength) 
                throw new Exception("Неверный размер кадра");

            CountFrames++;

            // A frame is three 8-byte doubles followed by the data, so 8 data bytes give a 32-byte
            // frame.
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            bw.Write(depth);
            bw.Write(speed);
            bw.Write(time.ToOADate());

            for (int i = 0; i < data.Length; i++) bw.Write(data[i]);

            frames.Add(ms.ToArray());
        }

        public void Write(string fileName)
        {
            // The header is encoded with code page 1251, and its byte count rather than its
            // character count is written first.
            var headerBytes = Encoding.GetEncoding(1251).GetBytes(header.ToString());

            using(FileStream fs = File.Create(fileName)) 
            {
                BinaryWriter bw = new BinaryWriter(fs);

                bw.Write(headerBytes.Length);
                // 24 is the three doubles (depth, speed, OA date) at 8 bytes each.
                bw.Write(24); //длина заголовка кадра
                bw.Write(framelength);

                bw.Write(headerBytes);

                // Frames are written back to back in the order they were added, so a reader splits
                // them by 24 + framelength.
                foreach(var offr in frames)
                {
                    bw.Write(offr);
                }
            }
        }

        public void TestRead(string fileName)
        {
            using (FileStream fs = File.OpenRead(fileName))
            {
                BinaryReader br = new BinaryReader(fs);

                int hl = br.ReadInt32();
                int fhl = br.ReadInt32();
                int dc = br.ReadInt32();

                var hbytes = br.ReadBytes(hl);
                Encoding.GetEncoding(1251).GetString(hbytes);

                // This loop expects the file to end on a frame boundary.
                while(fs.Position < fs.Length)
                {
                    double d = br.ReadDouble();
                    double st = br.ReadDouble();
                    double t = br.ReadDouble();

                    var odata = new UInt16[dc / 2];

                    for (int i=0; i<odata.Length;i++)
                    {
                        odata[i] = br.ReadUInt16();
                    }
                }
            }
        }
    }
}
