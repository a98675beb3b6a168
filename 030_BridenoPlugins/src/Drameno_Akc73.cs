/*
 * Reshapes each new raw frame from the device before the inherited handler processes it.
 * RegDataReceived hands frames without new data straight to the base class and drops new frames
 * shorter than 8000 words. For the rest, Shrink repacks everything after word 54; then, unless
 * byte 39 marks a calibration frame, Flip subtracts per-acoustic offsets. FillClb copies
 * calibration words starting at index 54 into ClbData.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;
using System.Xml.Serialization;

namespace Brideno.Plugins
{
    /// <summary>
    /// ПЗУ прибора
    /// </summary>
    public class Drameno_Akc73 : Drameno_Act60C
    {
        void Flip(ushort[] a)
        {
            // Offsets for the first and second acoustic come from words 50 and 51.
            ushort s1 = a[50];
            ushort s2 = a[51];
            // Nothing is subtracted unless exactly two acoustics are configured.
            if (Planshet.Acoustics.Count != 2)
                return;
            Flip(a, Planshet.Acoustics[0], s1);
            Flip(a, Planshet.Acoustics[1], s2);
        }

        /// <summary>
        /// Channel numbers map to index channel minus one, so WaveStartChannel 100 with WaveSize 3
        /// touches indices 99 to 101. Indices outside the array are skipped.
        /// </summary>
        void Flip(ushort[] a, Acoustic ac, ushort s)
        {
            for (int i = ac.WaveStartChannel; i < ac.WaveStartChannel + ac.WaveSize; i++)
            {
                int j = i - 1;
                if (j < 0 || j >= a.Length) continue;
                ushort v = a[j];
                v -= s;
                a[j] = v;
            }
        }

        /// <summary>
        /// Keeps the first nd words and serializes the rest little-endian. It strips the first 4
        /// bytes of every 255-byte block, then rebuilds words after nd and leaves the tail zero.
        /// For 8000 words and nd 54, the 15892 bytes form 62 full blocks plus 82 bytes. That leaves
        /// 15640 bytes, or 7820 words, followed by 126 zeros.
        /// </summary>
        ushort[] Shrink(int nd, ushort[] a)
        {
            ushort[] res = new ushort[a.Length];
            for (int i = 0; i < nd; i++)
                res[i] = a[i];


            MemoryStream ms = new MemoryStream();
            BinaryReader br = new BinaryReader(ms);
            BinaryWriter bw = new BinaryWriter(ms);
            List<byte> patterns = new List<byte>();
            int k = nd;

            while (k < a.Length)
            {
                bw.Write(a[k]);
                k++;
            }

            ms.Position = 0;
            while (ms.Position < ms.Length)
            {
                int next = 255;
                int rst = (int)(ms.Length - ms.Position);
                if (rst < next)
                    next = rst;

                List<byte> block = br.ReadBytes(next).ToList();

                for (int i = 0; i < 4; i++)
                {
                    if (block.Count > 0)
                    {
                        block.RemoveAt(0);
                    }
                }

                patterns.AddRange(block);
            }

            br = new BinaryReader(new MemoryStream(patterns.ToArray()));
            // An odd leftover byte is dropped, and a word may span two blocks.
            for (int i = 0; i < patterns.Count / 2; i++)
            {
                ushort f = br.ReadUInt16();

                res[i + nd] = f;
            }
            return res;
        }


        protected override int ParamsChNum => 47;





        /// <summary>
        /// Only Num, the first Int32, is kept. The other fields are read and discarded, with a jump
        /// to byte 135.
        /// </summary>
        protected override void ReadClbData(BinaryReader br, Brideno.Registration.ConstantsCollection col)
        {
            Num = br.ReadInt32();
            br.ReadSByte();
            br.ReadSByte();
            br.ReadSByte();
            Encoding.Unicode.GetString(br.ReadBytes(32));
            br.BaseStream.Position = 135;
            br.ReadByte();
            br.ReadUInt16();
        }

        public override string DevName => "АКС-74С (20033)";

        protected override void FillClb(ushort[] d)
        {
            // Writes at most 128 words. A MemoryStream over an existing array cannot grow, so
            // ClbData needs at least 256 bytes.
            BinaryWriter bw = new BinaryWriter(new MemoryStream(ClbData));
            for (int i = 0; i < 128; i++)
            {
                if (d.Length > i + 54)
                    bw.Write((ushort)d[i + 54]);
            }

        }
        /// <summary>
        /// проверка состоит ли в данных
        /// </summary>
        /// <param name="rd">регистратор</param>
        /// <returns>состоит</returns>
        protected override bool ISData(RegData rd)
        {
            return (rd.DataB[39] & 255) == 0;
        }
        /// <summary>
        /// проверка принимаются ли калибровки
        /// </summary>
        /// <param name="rd">регистратор</param>
        /// <returns>принимаются</returns>
        protected override bool IsClb(RegData rd)
        {

            return (rd.DataB[39] & 255) == 1;
        }

        public Drameno_Akc73()
        {
        }

        public override void RegDataReceived(RegData raw)
        {
            if (!raw.HasNewData)
            {
                base.RegDataReceived(raw);
                return;
            }
            ushort[] a;


            a = (ushort[])raw.DataB;
            // Short frames are not passed to the base handler at all.
            if (a.Length < 8000)
            {
                return;
            }

            int nd = 54; //начало сигнальных данных
            a = Shrink(nd, a);

            if (!IsClb(raw))
            {
                Flip(a);
            }

            // The repacked array replaces DataB before base processing.
            raw.DataB = a;
            base.RegDataReceived(raw);
        }
    }
}
