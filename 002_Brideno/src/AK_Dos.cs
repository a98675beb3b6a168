/*
 * Joins two matching GDT acoustic files into one DOS-format binary file. The file is a 256-byte
 * header followed by one packet per depth step, each packet holding both waveforms packed at 12
 * bits per sample. Readers r1 and r2 advance together, one wave each per step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Brideno
{
    public class AK_Dos
    {
        public static void ConvertGDTToDosAK(List<string> gdtList)
        {
            // A null list and a count other than two give the same message.
            if (gdtList == null)
                throw new Exception("Необходимо скопировать в буфер 2 ВК");
            if (gdtList.Count!=2)
                throw new Exception("Необходимо скопировать в буфер 2 ВК");            
            
            var r1 = new GDTReader(gdtList[0]);
            var r2 = new GDTReader(gdtList[1]);


            var p1 = r1.Params;
            var p2 = r2.Params;

            // Only format 3 is accepted, and Roof, Foot, Begin, End and Delta must all match
            // between the two files.
            if (p1.Format != 3 ||
                p1.Roof != p2.Roof ||
                p1.Foot != p2.Foot ||
                p1.Format != p2.Format ||
                p1.Begin != p2.Begin ||
                p1.End != p2.End ||
                p1.Delta != p2.Delta
                )
                throw new Exception("Параметры ВК должны быть одинаковыми");
         
            //AK.DRV       

            var ms = new MemoryStream();
            var mw = new BinaryWriter(ms);
            // Header layout: a 4-byte tag, seven 16-bit values, a 13-byte driver name and 225 zero
            // bytes, for 4 + 14 + 13 + 225 = 256 bytes.
            mw.Write(Encoding.GetEncoding(866).GetBytes("FKD "));                        
            mw.Write((short)0);
            mw.Write((Int16)(p1.Delta));
            mw.Write((Int16)(p1.Begin)); 
            mw.Write((Int16)(r1.Params.End));
            // Integer arithmetic multiplies before dividing: DataSize 1000 gives 1500 + 120 =
            // 1620. The 120 equals each packet's fixed bytes: 38 before the waves and 82 after.
            var dl = (short)((r1.DataSize * 2 * 3 / 4) + 40 + 80);
            mw.Write(dl);
            // Step is cast to a 16-bit integer, which drops its fraction.
            mw.Write((short)p1.Step);
            mw.Write((short)0);
            var drv = "AK.DRV       ";
            mw.Write(Encoding.GetEncoding(866).GetBytes(drv));
            mw.Write(new byte[12]);
            mw.Write(new byte[213]);

            var firstPac = ms.ToArray();

            var fileName = GlobalUI.UI.SaveFile("Укажите имя файла в формате DOS для сохранения", null, null);
            // A cancelled dialog returns before any file is created; FileMode.Create overwrites an
            // existing file.
            if (fileName == null) return;

            using (var fs = new FileStream(fileName, FileMode.Create))
            {
                try
                {
                    r1.OpenArray();
                    r2.OpenArray();

                    fs.Write(firstPac, 0, firstPac.Length);

                    int j = 0;
                    // One packet per step from Roof towards Foot. The depth goes into the packet
                    // as (int)(i * 100), so 12.5 is written as 1250.
                    for (double i = p1.Roof; i <= p1.Foot; i += p1.Step)
                    {
                        var d1 = r1.ReadAcWave();
                        var d2 = r2.ReadAcWave();

                        //packet
                        var pac = new MemoryStream();
                        var pw = new BinaryWriter(pac);

                        // 21930 is 0x55AA, stored little-endian as bytes AA 55.
                        pw.Write((Int16)21930); //префикс 55AA
                        pw.Write((Int16)1);

                        pw.Write((Int16)0); //padding
                        pw.Write((int)(i * 100));
                        pw.Write(0);
                        pw.Write(0);

                        for (int k = 0; k < 8; k++)
                        {
                            pw.Write((Int16)0);
                        }                        

                        // j numbers the packets from 0 and wraps once it passes 32767 in the
                        // 16-bit cast.
                        pw.Write((Int16)j++);
                        pw.Write((Int16)0);


                        byte[] buf1 = PackWave(d1);
                        byte[] buf2 = PackWave(d2);
                        pw.Write(buf1);
                        pw.Write(buf2);

                        pw.Write((Int16)0);
                        pw.Write(new byte[80]);

                        var pacBytes = pac.ToArray();

                        fs.Write(pacBytes, 0, pacBytes.Length);
                    }
                }
                finally
                {
                    // Both arrays are closed even when a read or write fails.
                    r1.CloseArray();
                    r2.CloseArray();
                }

            }
        }

        /// <summary>
        /// Packs each pair of 12-bit samples into 3 bytes: the first holds bits 8-11 of each
        /// sample, the next two hold their low bytes. For example, 0x0ABC and 0x0123 become A1 BC
        /// 23. Bits above 11 are dropped, as is the last sample of an odd-length wave.
        /// </summary>
        private static byte[] PackWave(short[] wave)
        {
            var ret = new MemoryStream();
            for (int i = 0; i < wave.Length / 2; i++)
            {
                var v1 = wave[(i * 2)];
                var v2 = wave[(i * 2) + 1];

                var lb1 = (byte)(v1 & 0x00ff);
                var hb1 = (byte)(v1 >> 8);

                var lb2 = (byte)(v2 & 0x00ff);
                var hb2 = (byte)(v2 >> 8);

                var b1 = (byte)((hb1 & 15) << 4 | (hb2 & 15));
                var b2 = lb1;
                var b3 = lb2;
                ret.WriteByte(b1);
                ret.WriteByte(b2);
                ret.WriteByte(b3);
            }
            return ret.ToArray();
        }
    }
}
