/*
 * Computes two summed channels from each raw frame and, while recording is on, buffers one binary
 * record per new frame. StartRecord sets the flag and empties the buffer, RegDataReceived appends
 * only while it is set, and StopRecord writes a text header plus all records in arrival order to a
 * .dat file, then empties the buffer.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using Brideno;
using IK5Wrapper;

namespace Brideno.Plugins
{
    public class ALM_GK : BasePlugin
    {
        /// <summary>
        /// Created by GetSidePanelControl; while it is null or disposed, ChannelsCalculated uses
        /// its default start index.
        /// </summary>
        ALM_Begin_Control beginControl;
        protected Encoding enc;
        bool recorded = false;
        /// <summary>
        /// One array per received frame, 119 bytes each: 56 ushorts, an int depth, a flag byte and
        /// a ushort.
        /// </summary>
        List<byte[]> Samples = new List<byte[]>();

        public override object GetSidePanelControl()
        {
            beginControl = new ALM_Begin_Control();

            return beginControl;
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            double depth = 0;
            double occam = 0;
            int begin;
            var samples = raw.DataB;

            if (beginControl != null && !beginControl.IsDisposed)
            {
                begin = beginControl.Begin;
            }
            else
            {
                begin = 36;
            }

            // Profile sums indices begin+1 through 46; with the default begin of 36 that is
            // indices 37 to 46, ten values, and a begin of 46 or more leaves it 0.
            for (int i = begin; i < 46; i++)
            {
                depth += samples[i + 1];
            }

            // Occam sums indices 1 through 46, with the same offset of one as the Profile loop.
            for (int i = 0; i < 46; i++)
            {
                occam += samples[i + 1];
            }
            Utils.Set(data.Chanels, "Occam", occam);
            Utils.Set(data.Chanels, "Profile", depth);
        }

        public override void StartRecord()
        {
            recorded = true;

            Samples.Clear();
        }

        public override void StopRecord()
        {
            recorded = false;

            string description = "Направление скважины: Прямое\r\n" +
                                 "Месторождение: " + WellInfo.CurrentWellInfo.Fld + "\r\n" +
                                 "Скважина: " + WellInfo.CurrentWellInfo.Well + "\r\n" +
                                 "Дата: " + DateTime.Now.ToShortDateString() + "\r\n" +
                                 "Прибор: Киноварь\r\n" +
                                 "Контрактная организация: " + WellInfo.CurrentWellInfo.Operator + "\r\n" +
                                 "Горизонт:";
            string name = StringExtentions.GetDateString(true) + "_РПМ100_СФЭРА_" + Planshet.Name;
            string Path = RegPaths.RecordedDataPath;
            if (!Directory.Exists(Path))
                Directory.CreateDirectory(Path);
            Path = Path + name + ".dat";
            
            FileStream fw = null;
            try
            {
                fw = new FileStream(Path, FileMode.Create);
                BinaryWriter bw = new BinaryWriter(fw);
                // The header goes out as raw encoded bytes with no length prefix, so the records
                // follow it directly.
                bw.Write(enc.GetBytes(description));
                foreach (byte[] s in Samples)
                {
                    bw.Write(s);
                }
            }
            finally
            {
                if (fw != null)
                    fw.Dispose();
            }

            Samples.Clear();
        }

        public override void RegDataReceived(RegData raw)
        {
            MemoryStream dataMs;
            BinaryWriter dataBw;

            if (recorded && raw.HasNewData)
            {
                dataMs = new MemoryStream();
                dataBw = new BinaryWriter(dataMs);

                for (int i = 0; i < 56; i++)
                {
                    dataBw.Write((ushort)raw.DataB[i]);
                }

                int deptCm = raw.DepthCM;
                // With a connected registrator that has correction enabled, Nabeg is taken off the
                // depth before it is stored.
                if (Registrator.CurrentConnected && Registrator.Current.MMCorrectionEnabled == true)
                {
                    deptCm -= raw.Nabeg;
                }
                dataBw.Write(deptCm);

                // Stores 1 when the mark is present, else 0; Tense is stored as its absolute
                // value.
                dataBw.Write((byte)(raw.Mark.MMPresent ? 1 : 0));
                dataBw.Write((ushort)Math.Abs(raw.Tense));

                Samples.Add(dataMs.ToArray());
            }
        }

        public ALM_GK()
        {
            // The header text is encoded with code page 866.
            enc = Encoding.GetEncoding(866);
        }
    }
}
