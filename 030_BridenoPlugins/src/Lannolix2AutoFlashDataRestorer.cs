/*
 * Restores flash records of the auto-detect device. Opening an interval takes the interval's
 * auto-detect table and puts its entries in flash-read mode. Later steps build wave properties for
 * the planshet's acoustics, merge the planshet's channels into the config and pass each data
 * record to every table entry. The fields asmTable and planshet carry state between these
 * overrides, so PrepareCfg changes nothing unless PreparePlanshet has stored a planshet first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brideno;
using Brideno.Plugins;
using Brideno.Registration;

namespace Brideno.Plugins
{
    /// <summary>
    /// Класс для работы с записями автоопределения АШМ
    /// </summary>
    public class Lannolix2AutoFlashDataRestorer : FlashDataRestorer
    {
        /// <summary>
        /// Upper-case part of the device name (the planshet's PriborName) of the records this
        /// restorer takes (UniversalRestorer.SearchName): the auto-detect planshet named below.
        /// </summary>
        public const string StaticName = "МАГИС2-АВТО";

        ///Таблица ашм из интервала
        Lannolix2AutoTablesData asmTable;

        Brideno.Registration.Planshet planshet;

        public override bool TryRestoreTail => true;

        protected override void AfterOpenInterval(RecordInterval interval)
        {
            base.AfterOpenInterval(interval);
            asmTable = interval.IntervalInfo.AsmAutoDetectTable;
            if (asmTable != null)
            {
                foreach (AsmAutoDetectEntry entry in asmTable)
                {
                    entry.FlashReadMode = true;
                }
            }
            // From version 20 on, zones are 12 apart and a zone spans 12 * 512 = 6144 bytes; older
            // versions keep the base values.
            if (interval.IntervalInfo.LannolixMtVersion >= 20)
            {
                ZonesDelta = 12;
                ZoneSizeBytes = ZonesDelta * 512;
            }
        }

        protected override void PreparePlanshet(Brideno.Registration.Planshet p)
        {
            base.PreparePlanshet(p);
            planshet = p;
            // A null table yields null here, and so does the cast when the matching entry is not a
            // MakAsmAutoEntry.
            MakAsmAutoEntry makAsmAutoEntry = asmTable?
                .Where(t => t.PltEntry != null)
                .FirstOrDefault(t => ((PltAsmEntry)t.PltEntry).Planshet.Name == StaticName) as MakAsmAutoEntry;
            int wavelenghtNm = 950;
            // With no matching entry, a new one is made only when there are acoustics to describe.
            if (makAsmAutoEntry == null && p.Acoustics.Count > 0)
            {
                makAsmAutoEntry = new MakAsmAutoEntry();
            }
            if (makAsmAutoEntry == null)
            {
                return;
            }
            // A first acoustic Delta of 4 selects MakeWaveProps8Ms; every other case uses
            // MakeWaveProps.
            if (p.Acoustics.Count > 0 && p.Acoustics[0].Delta == 4M)
            {
                makAsmAutoEntry.MakeWaveProps8Ms(wavelenghtNm, p.Acoustics);
                return;
            }
            makAsmAutoEntry.MakeWaveProps(wavelenghtNm, p.Acoustics);
        }

        protected override void PrepareCfg(PriborConfig cfg)
        {
            base.PrepareCfg(cfg);
            if (planshet != null)
            {
                ChanelInfoCollection chanels = planshet.Channels;
                // Names compare case-insensitively, so a config channel "Ch1" is dropped and
                // replaced by the planshet's "CH1".
                cfg.Chanels.RemoveAll(a => chanels.FirstOrDefault(c => c.ChanelName.ToLower() == a.ChanelName.ToLower()) != null);
                cfg.Chanels.AddRange(chanels.ToArray());
            }
        }

        protected override bool PrepareData(RegData rd)
        {
            if (rd != null && rd.DataB != null && rd.DataB.Length > 0)
            {
                rd.DataB[0] = '\uD000';
            }
            // The method returns true even when there is no table.
            if (asmTable != null)
            {
                foreach (AsmAutoDetectEntry entry in asmTable)
                {
                    entry.ProcessData(rd);
                }
            }
            return true;
        }
    }
}
