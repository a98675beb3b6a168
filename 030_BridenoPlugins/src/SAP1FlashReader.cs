using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brideno.Plugins
{
    /// <summary>
    /// Flash records are rebuilt so each one carries every slot's latest waveform. PrepareData
    /// unpacks one slot's samples into a buffer that persists across records, placed at that slot's
    /// 2000-word block and shifted by a delay. Each record then gets a full copy of the buffer.
    /// PreparePlanshet clones the first acoustic curve into one curve per block.
    /// </summary>
    public class SAP1FlashReader : FlashDataRestorer
    {
        /// <summary>
        /// Upper-case part of the device name of the records this restorer takes
        /// (UniversalRestorer.SearchName), named as SAS90_485 names its device ("САС-90-485").
        /// </summary>
        public const string StaticName = "САП-1";

        /// <summary>
        /// Kept across PrepareData calls, so slots not present in the current record keep their
        /// last samples. Blocks start at 2000 + (slot - 1) * 2000, so slot 17 begins at 34000.
        /// </summary>
        private ushort[] fullRD = new ushort[36000];
        private int wCount = 17;

        public SAP1FlashReader()
        {
            this.FileZoneOffset = 15384;
            this.MainDataOffset = 32;
            this.ZonesDelta = 3;
            this.ZoneSizeBytes = 1536;
            this.ReplaceDepth = false;
        }

        protected override bool PrepareData(RegData rd)
        {
            int packedWordCount = 732;
            for (int index = 0; index < rd.DataB.Length; ++index)
                fullRD[index] = rd.DataB[index];
            // Word 40 holds the slot number in its low byte and a delay code in its high byte; the
            // code is clamped to 20–95, and slot 17 always uses 80. Example: 0x1E03 gives slot 3
            // and code 30, an offset of 150, so samples start at 2000 + 2 * 2000 + 150 = 6150.
            int slot = (int)rd.DataB[40] & (int)byte.MaxValue;
            int delayCode = (int)rd.DataB[40] >> 8;
            if (delayCode < 20)
                delayCode = 20;
            if (delayCode > 95)
                delayCode = 95;
            if (slot == 17)
                delayCode = 80;
            int offset = delayCode * 5;
            ushort[] samples = SAP1.UnPack(rd.DataB, packedWordCount, 68);
            if (slot > 0 && slot < 18)
            {
                // The whole block is cleared first so samples from an earlier, differently shifted
                // record do not remain around the new window. Stored samples are the unpacked
                // values minus 512, cast to ushort.
                for (int index = 0; index < 2000; ++index)
                    fullRD[2000 + (slot - 1) * 2000 + index] = (ushort)0;
                for (int index = 0; index < packedWordCount; ++index)
                    fullRD[2000 + (slot - 1) * 2000 + index + offset] = (ushort)((int)samples[index] - 512);
            }
            // Each record gets its own copy, because later calls keep changing fullRD.
            ushort[] recordCopy = new ushort[fullRD.Length];
            fullRD.CopyTo((Array)recordCopy, 0);
            rd.DataB = recordCopy;
            return true;
        }

        protected override void PreparePlanshet(Registration.Planshet p)
        {
            base.PreparePlanshet(p);
            foreach (Curve lineCurve in p.LineCurves)
            {
                // Curves on road 10 are moved to road 0.
                if (lineCurve.Road == 10)
                    lineCurve.Road = 0;
            }
            if (p.Acoustics.Count <= 0)
                return;
            Registration.Acoustic original = p.Acoustics[0];
            // Adds WF1…WF17 on roads 4…20 with WaveStartChannel 2000, 4000, … 34000, matching the
            // blocks filled by PrepareData; one road is added per curve. The original first
            // acoustic stays.
            for (int Number = 0; Number < this.wCount; ++Number)
            {
                Registration.Acoustic acoustic = original.CloneXml<Registration.Acoustic>();
                acoustic.Name = "WF" + (Number + 1).ToString();
                acoustic.WaveStartChannel = 2000 + Number * 2000;
                acoustic.Road = Number + 4;
                p.Curves.Add((Curve)acoustic);
                p.Roads.AddRoad(new Decimal(4));
            }
        }
    }
}
