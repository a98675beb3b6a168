/*
 * Buffers one binary record per RegData sample while recording is on, and on stop writes them to
 * an .emds file in a folder named after Planshet.Name, then passes that file to the native
 * ConvFile. StartRecord clears the buffer and sets the flag, RegDataReceived appends records only
 * while the flag is set, and StopRecord clears the flag, writes the file and converts it. Start
 * and End hold the first and latest depth.
 */
using Brideno;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;





namespace Brideno.Plugins
{
    public class EMDST_MP : BasePlugin
    {
        bool isrecord = false;
        List<byte[]> data = new List<byte[]>();
        int Start = 0;
        int End = 0;

        [DllImport("ConvertEmdsR3.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void ConvFile([MarshalAs(UnmanagedType.LPStr)] string fileName, bool up);


        public EMDST_MP()
        {
            data = new List<byte[]>();
        }


        public override void StartRecord()
        {
            data.Clear();
            Start = End = 0;
            isrecord = true;            
        }

        public override void StopRecord()
        {
            Progress.SetCaption("Записываю данные", true);
            isrecord = false;

            string path = RegPaths.RecordedDataPath + Planshet.Name + @"\";
            if (!Directory.Exists(path)) Directory.CreateDirectory(path);
            var fileName = path + "RecordMP" + StringExtentions.GetDateString(true) + "_" + Planshet.Name + ".emds";
            using (FileStream output = new FileStream(fileName, FileMode.Create))
            {
                foreach(var mp in data)
                {             
                    output.Write(mp, 0, mp.Length);
                }
            }
            // If depth fell, e.g. Start 5000 and End 3000, up is true; with one sample End stays
            // 0, so up is true whenever Start is above 0.
            bool up = Start > End;
            try
            {
                Progress.SetCaption("Конвертирую данные",true);
                ConvFile(fileName, up);
            } catch { }
            data.Clear();
            Start = End = 0;
        }

        public override void RegDataReceived(RegData raw)
        {
            if (!isrecord) return;

            // The first sample fixes Start and every later one overwrites End.
            if (data.Count == 0)
                Start = raw.DepthCM;
            else
                End = raw.DepthCM;

                    using (var ms = new MemoryStream())
                    {
                        using (BinaryWriter writer = new BinaryWriter(ms))
                        {
                            // Each record begins with a 0xFFFF marker.
                            writer.Write((ushort)65535);
                            int depth = raw.DepthCM;

                            // Depth is stored as 24-bit little-endian; the top bit of the third
                            // byte marks MMPresent, e.g. 70000 gives 70 11 01, or 70 11 81 with
                            // the mark.
                            byte[] depthBta = new byte[3];
                            depthBta[0] = (byte)(depth & 0xff);
                            depthBta[1] = (byte)((depth >> 8) & 0xff);
                            depthBta[2] = (byte)((depth >> 16) & 0xff);
                            if (raw.Mark.MMPresent)
                            {
                                depthBta[2] = (byte)(depthBta[2] | 0x80);
                            }
                            writer.Write(depthBta);

                            writer.Write((ushort)raw.DataB[50]);
                            writer.Write((ushort)0);

                            // Each pair is written swapped, element i+1 first, then element i
                            // widened to ushort.
                            for (int i = 0; i < 50; i += 2)
                            {
                                writer.Write(raw.DataB[i + 1]);
                                writer.Write((ushort)raw.DataB[i]);
                            }
                            writer.Write(LIS.Swap(raw.DataB[51]));
                            writer.Write((ushort)0);

                            data.Add(ms.ToArray());
                        }
                    }
        }
       
    }
}
