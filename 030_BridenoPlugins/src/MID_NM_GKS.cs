/*
 * Collects fixed-size binary records of gamma and neutron intensity, raw time and count words and
 * depth while recording, then writes them to one .dat file per record session. CurvesCalculated
 * and CurvesCalcByTime refresh the two intensity fields, and ChannelsCalculated stamps their
 * latest values into each record. StartRecord empties the buffer and enables capture, and
 * StopRecord disables capture, flushes the buffer and clears it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Brideno.Plugins
{
    public class MID_NM_GKS : BasePlugin
    {
        bool recording = false;
        List<byte[]> curvesBuffer = new List<byte[]>();
        /// <summary>
        /// Keeps its last valid value until a newer non-NaN curve value replaces it.
        /// </summary>
        float NeutronIntensity = 0;
        float GammaIntensity = 0;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void StartRecord()
        {
            curvesBuffer.Clear();
            recording = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void StopRecord()
        {
            Progress.SetCaption("Сохранение данных нейтронного плагина …", true);
            recording = false;

            string path = RegPaths.RecordedDataPath + Planshet.Name + "\\";
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);

            // FileMode.Create overwrites an existing file of the same name. Records are
            // concatenated with no separators, so readers rely on their fixed length.
            using (FileStream fileStream = new FileStream(path + "NM_GKS_" + StringExtentions.GetDateString(true) + "_" + Planshet.Name + ".dat", FileMode.Create))
            {
                BinaryWriter bw = new BinaryWriter(fileStream);
                foreach (byte[] raw in curvesBuffer)
                {
                    fileStream.Write(raw, 0, raw.Length);
                }
            }
            curvesBuffer.Clear();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void CurvesCalculated(OneStepRecord data)
        {
            UnpackCurvesData(data);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void CurvesCalcByTime(OneStepRecord data)
        {
            UnpackCurvesData(data);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UnpackCurvesData(OneStepRecord a)
        {
            // A missing key or a NaN value leaves the previous intensity unchanged.
            string gks = "GK_CHANNEL", nk = "NK_CHANNEL";
            if (a.CurvesData.ContainsKey(nk) && !double.IsNaN(a.CurvesData[nk]))
            {
                NeutronIntensity = (float)a.CurvesData[nk];
            }
            if (a.CurvesData.ContainsKey(gks) && !double.IsNaN(a.CurvesData[gks]))
            {
                GammaIntensity = (float)a.CurvesData[gks];
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            MemoryStream ms;
            BinaryWriter b;
            if (recording && raw.HasNewData)
            {
                ms = new MemoryStream();
                b = new BinaryWriter(ms);
                ushort[] rawb = raw.DataB;

                b.Write((short)0);
                b.Write(GammaIntensity);
                b.Write(NeutronIntensity);

                for (int i = 0; i < 100; i++)
                {
                    // Times come from words 12 to 211, each a low word followed by a high word, so
                    // words 0x0001 and 0x0002 give 0x00020001, which is 131073.
                    int indexTime = 12 + i * 2;
                    int time = rawb[indexTime] | rawb[indexTime + 1] << 16;
                    b.Write((float)time);
                }

                for (int i = 0; i < 50; i++)
                {
                    // Counts come from words 214 to 313, so words 212 and 213 are skipped.
                    int indexC = 214 + i * 2;
                    int count = rawb[indexC] | rawb[indexC + 1] << 16;
                    b.Write((float)count);
                }

                b.Write((float)raw.Depth_M);
                // Each record is 614 bytes: a 2-byte zero, 2 intensities, 100 times, 50 counts and
                // depth, at 4 bytes per float.
                curvesBuffer.Add(ms.ToArray());
            }
        }
    }
}
