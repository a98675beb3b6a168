/*
 * Buffers raw packets between StartRecord and StopRecord and writes them to a .raw file on stop,
 * and separately derives 25 channel values from pairs of data words. RegDataReceived packs each
 * packet only while First is set by StartRecord; StopRecord clears First, writes the buffered
 * records in arrival order, then empties the list. ChannelsCalculated works on the incoming record
 * directly and does not touch the buffer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brideno;
using System.Xml.Serialization;
using System.Timers;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class EMDST_MP_2013 : BasePlugin
    {
        bool First = false;
        List<byte[]> DataFile;
        int ToolType, ToolNumber;
        public override void StartRecord()
        {
            
            ToolNumber = ToolType = 0;

            if(DataFile != null)
                DataFile.Clear();
            First = true;

        }
        /// <summary>
        /// Decodes a word with bit 15 as the sign, bits 10–13 as the power and bits 0–9 as the
        /// mantissa, giving ±16·Mant/2^Pow; e.g. 0x0801 gives Pow=2, Mant=1, so 4.0.
        /// </summary>
        double Num2(ushort Data)
        { 
            int Sig = Data >> (15);
            int Pow = (Data >> 10) & 0x0F;
            int Mant = Data &  (0x3FF);

            double Sig2 = 0;

            if (Sig == 1) Sig2 = -1.0; else Sig2 = 1.0;

            return 16.0*Sig2*Mant/ Math.Pow(2, Pow);
            
        }
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            // Reads words 3..52 as 25 consecutive pairs; pair i=24 uses indices 51 and 52.
            for (int i = 0; i < 25; i++)
            {
                ushort Data = raw.DataB[3 + i * 2];
                ushort Data2 = raw.DataB[3 + i * 2+1];

                double Val = Math.Abs (Num2(Data) - Num2(Data2));


                data.Chanels.Set("ИглыПорога_"+(i+1), Val);
           }
        }


        public override void StopRecord()
        {

            string path = RegPaths.RecordedDataPath + Planshet.Name + "\\";
            Progress.SetCaption("Выполняется сохранение Старых Данных_", true);
            First = false;


            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);// Создать папку
            // Each stop creates a new file named from the date string and Planshet.Name.
            FileStream f2 = new FileStream(path + "\\MMP" + Brideno.StringExtentions.GetDateString(true) + "_" + Planshet.Name + ".raw", FileMode.Create);
            try
            {
                foreach (var i2 in DataFile)
                    f2.Write(i2, 0, i2.Length);
            }finally
            {
                if(f2 != null) f2.Dispose();
            }
            DataFile.Clear();
            ToolNumber = ToolType = 0;
        }
        public EMDST_MP_2013()
            : base()
        {
            DataFile = new List<byte[]>();
        }
        public override void RegDataReceived(RegData raw)
        {

            if (!First) return;

            // The first packet's DepthCM becomes ToolType; each later packet overwrites
            // ToolNumber.
            if (DataFile.Count == 0)
                ToolType = raw.DepthCM;
            else
                ToolNumber = raw.DepthCM;

            BinaryWriter bw;

            MemoryStream msDataTemp = new MemoryStream();
            bw = new BinaryWriter(msDataTemp);

            bw.Write(raw.DataB[0]);

            // Depth is doubled, clamped at zero and stored as 3 little-endian bytes; e.g. DepthCM
            // 300 gives 600, so bytes 0x58, 0x02, 0x00.
            int dp = raw.DepthCM * 2;
            if (dp < 0) dp = 0;

            var T = new byte[3];
            T[0] = (byte)(dp & 0xFF);
            T[1] = (byte)((dp >> 8) & 0xFF);
            T[2] = (byte)((dp >> 16) & 0xFF);

            if (raw.Mark.MMPresent)
                T[2] = (byte)(T[2] | 0x10);//присутствует измерение  маг метку


            bw.Write(T);

            // Appends DataB[1] through DataB[54], each as a 16-bit value.
            for (int j = 0; j < (14 + 40); j++)
                bw.Write((ushort)raw.DataB[1 + j]);
            DataFile.Add(msDataTemp.ToArray());
            return;

        }

    }
}
