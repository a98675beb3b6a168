/*
 * Buffers one binary frame per new sample while recording is on, then writes them all to a file
 * when recording stops. StartRecord clears the buffer and enables capture. ChannelsCalculated
 * appends a frame for each new sample that carries a Depth array. StopRecord disables capture,
 * writes a code-page 866 header followed by every buffered frame, then empties the buffer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;
using System.Windows;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class Mgks : BasePlugin
    {
        protected Encoding enc;
        bool writeData=false;
        /// <summary>
        /// Holds one byte array per frame, and all of them stay in memory until StopRecord writes
        /// them.
        /// </summary>
        List<byte[]> encbuf;

        public override void StartRecord()
        {
            encbuf.Clear();
            writeData = true;
        }
        public override void StopRecord()
        {
            writeData = false;
            // Fields end in '#'. The final PadLeft(142, '%') gives 141 '%' characters followed by
            // one '#'.
            string wellInfo = "".PadLeft(4) + "Скважина:" + WellInfo.CurrentWellInfo.Well+ "#"
                +"".PadLeft(4) + "Месторождение:" + WellInfo.CurrentWellInfo.Fld + "#"
                + "".PadLeft(4) + "Дата:" + DateTime.Now.ToShortDateString() + "#"
                + "".PadLeft(4) + "Оператор:" + WellInfo.CurrentWellInfo.Operator + "#".PadLeft(142, '%');

            string filename;
            filename = RegPaths.RecordedDataPath + "/mgks";
            if (!Directory.Exists(filename))
                Directory.CreateDirectory(filename);
            // Names the file from the date string and the planshet name. FileMode.Create
            // overwrites any file with the same name.
            filename += "/" + StringExtentions.GetDateString(true) +
                "_" + Planshet.Name + "_scr.mgks";

            using (FileStream fs = new FileStream(filename, FileMode.Create))
            {
                BinaryWriter writer = new BinaryWriter(fs);
                writer.Write(enc.GetBytes(wellInfo));
                foreach (var ch in encbuf)
                {
                    writer.Write(ch);
                }
            }
            encbuf.Clear();
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            var xx = (ushort[])raw.DataB;
            string name = "Depth";
            if (!raw.HasNewData) return;
            if (!writeData) return;
            if (data.FloatArray.ContainsKey(name))
            {
                var ms = new MemoryStream();
                BinaryWriter writer = new BinaryWriter(ms);
                // A frame starts with a fixed ushort marker, then each depth value cut to ushort
                // and byte-swapped by LIS.Swap.
                writer.Write((ushort)39321);

                var depthArr= data.FloatArray[name];
                for (int i=0;i< depthArr.Length;i++)
                {
                    // The fraction is dropped, so 12.7 becomes 12.
                    var tt1 = (ushort)depthArr[i];
                   writer.Write((UInt16) LIS.Swap( tt1));
                }
               // Copies raw words 288, 289 and 290 unchanged, with a zero ushort between the last
               // two, so DataB needs at least 291 elements.
               var tt = xx[288];
                writer.Write(tt);
                tt = xx[289];
                writer.Write(tt);
                writer.Write((ushort)0);
                tt = xx[290];
                writer.Write(tt);

                // When correction is enabled, Nabeg is subtracted, so DepthCM 150000 and Nabeg 30
                // give 149970.
                int depth = raw.DepthCM;
                if (Registrator.CurrentConnected && Registrator.Current.MMCorrectionEnabled)
                    depth -= raw.Nabeg;
                writer.Write((Int32)depth);
                // Each frame ends with a one-byte mark flag and the absolute tension as a ushort.
                writer.Write((byte)(raw.Mark.MMPresent? 1 : 0));
                writer.Write((ushort)Math.Abs(raw.Tense));
                encbuf.Add(ms.ToArray());
            }
        }

        public override void RegDataReceived(RegData raw)
        {
               raw.Counter = -1;//не считаем глубину по меткам!
        }      

        public Mgks()
        {
            enc = Encoding.GetEncoding(866);
            encbuf = new List<byte[]>();
        }
    }
}
