/*
 * Converts an HRZ recording into a LAS file through a LasWriter. ConvertToInterval copies the
 * source to tmp.bin in the application folder, writes the LAS header with truncated depth bounds,
 * then reads raw records from an HrzReader and writes every non-wave record as a data row. Which
 * records are written depends on times and DoNotSaveInterval. It then saves the optional GDT file
 * and the LAS file, renames the source, and moves tmp.bin back to the source path.
 * LoadCalibrations fills the channel descriptions from the device configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

using Brideno.Reports;
using Brideno.HardwareLocks;
using Brideno.GisDevices;
using Brideno.PropertiesAndSettings;
using Brideno.MyLib.Enums;
using Brideno.Registration;

namespace Brideno
{
    public class HrzReaderUniversal
    {
        /// <summary>
        /// When true, ConvertToInterval skips the depth-walk over times and instead reads every
        /// record, filtered through PrepareRdForInterval.
        /// </summary>
        public bool DoNotSaveInterval { get; set; }
        /// <summary>
        /// Defaults to true, so a GDT file is written beside the LAS unless a caller turns it off.
        /// </summary>
        public bool SaveLasGDT { get; set; } = true;
        /// <summary>
        /// Combined with the application folder by IO.BuildPath before SaveGdt is called.
        /// </summary>
        public string LasGdtPath { get; set; }
        /// <summary>
        /// Set from lasWriter.LasFileName only after a conversion succeeds, so it keeps its earlier
        /// value if one throws.
        /// </summary>
        public string ResultLasFile { get; set; }

        /// <summary>
        /// Filter hook used only by the full-file read branch: the base returns true, so every
        /// non-wave record is written, and a derived class can return false to drop a record.
        /// </summary>
        protected virtual bool PrepareRdForInterval(RegData rd) { return true; }

        public void ConvertToInterval(HrzFileInfo hrzFileInfo, Dictionary<double, double> times, LasDepthTimeInterval timeInterval)
        {
            // Convenience overload with no planshet, configuration or condition, which are passed
            // as null to the header writer.
            ConvertToInterval(hrzFileInfo, null, null, times, timeInterval, null);
        }

        // загружаем информацию о каждом канале
        public static void LoadCalibrations(HrzFileInfo info, Planshet plt)
        {
            // The configuration is looked up from the file's type hash together with the
            // planshet's key and serial data.
            PriborConfig cfg = PriborConfigCoder.GetConfig(info.Hdr.TypeMd5, plt.GisParamsBlock.ConfigData, plt.GisParamsBlock.KeyN, plt.GisParamsBlock.KeyE, plt.GisParamsBlock.SerialNumber);
            // Without a configuration or a formula name there is nothing to map, so a warning is
            // shown and no channels are added.
            if (cfg == null || cfg.HrzConvertionFormula.IsNullOrEmpty())
            {
                MessageBox.Show("Для комплекта СВ1 не указан комплект аппаратуры Скважина!"); return;
            }
            ConvertionFormulas cf = Projects.GetConvertionFormulas(cfg.HrzConvertionFormula);
            if (cf == null) { return; }

            // Each well value of the named formula set becomes one channel description of the
            // file.
            foreach (XmlProp xp in cf.WellValues) { info.AddChanelInfo(xp); }
        }

        private decimal GetChannelDepth(HrzHeader header, string channelKey)
        {
            // Header flag Op selects which extreme is the logging depth: Dmax when it is true or
            // absent, otherwise Dmin.
            string logDepthKey = header.GetValBool("Op", true) ? "Dmax" : "Dmin";
            // Keys "100" or "{logDepth}" use the key chosen above, "101" or "{magDepth}" use Dcas,
            // and any other key falls back to D.
            string depthKey = (channelKey.Equals("100") || channelKey.Equals("{logDepth}")) ? logDepthKey : ((channelKey.Equals("101") || channelKey.Equals("{magDepth}")) ? "Dcas" : "D");
            decimal depth = header.GetValDec(depthKey);

            return depth;
        }

        private double TruncateDepth(double value, HrzFileInfo info)
        {
            // Cuts toward zero to the configured number of decimals. With 2 digits, 1234.5678
            // becomes 123456.78, then 123456, then 1234.56, and -1.239 becomes -1.23.
            return Math.Truncate(value * Math.Pow(10, info.LasDepthDigidsAfterPoint)) / Math.Pow(10, info.LasDepthDigidsAfterPoint);
        }

        public void ConvertToInterval(HrzFileInfo hrzFileInfo, Planshet plt, PriborConfig cfg, Dictionary<double, double> times, LasDepthTimeInterval timeInterval, string condition)
        {
            HrzReader hr = new HrzReader(hrzFileInfo);
            Brideno.Lasgdt.LasWriter lasWriter = new Brideno.Lasgdt.LasWriter();
            CultureInfo cult = CultureInfo.CreateSpecificCulture("en-US");

            // The copy is overwritten if it exists, and it is moved back to the source path at the
            // end.
            File.Copy(hrzFileInfo.FilePath, IO.BuildPath(Settings.AppCurrentDir, "tmp.bin"), true);

            // These four values are filled from header depth entries. If a kind of channel occurs
            // more than once, the key enumerated last wins.
            decimal logSpeed = 0, magSpeed = 0, discretStepSpeed = 0, discretFrameSpeed = 0;
            if (times != null)
            {//для скважинных приборов
                // Well instruments (times given) are recognised by the reserved keys "-1" to "-4".
                // GetChannelDepth treats these as ordinary keys, so each one reads header entry D.
                foreach (string tKey in hrzFileInfo.Channels.Keys)
                {
                    switch (tKey)
                    {
                        case "-1":
                            {
                                logSpeed = GetChannelDepth(hrzFileInfo.Hdr, tKey);
                                break;
                            }
                        case "-2":
                            {
                                magSpeed = GetChannelDepth(hrzFileInfo.Hdr, tKey);
                                break;
                            }
                        case "-3":
                            {
                                discretStepSpeed = GetChannelDepth(hrzFileInfo.Hdr, tKey);
                                break;
                            }
                        case "-4":
                            {
                                discretFrameSpeed = GetChannelDepth(hrzFileInfo.Hdr, tKey);
                                break;
                            }
                    }
                }
            }
            else
            {


                //для автономных
                foreach (string tKey in hrzFileInfo.Channels.Keys)
                {
                    // Autonomous instruments are recognised by channel name instead of key.
                    switch (hrzFileInfo.Channels[tKey].ChannelName)
                    {
                        case "Временная метка":
                            {
                                logSpeed = GetChannelDepth(hrzFileInfo.Hdr, tKey);
                                break;
                            }
                        case "Дискретный шаг":
                            {
                                magSpeed = GetChannelDepth(hrzFileInfo.Hdr, tKey);
                                break;
                            }
                        case "Начало кадра":
                            {
                                discretStepSpeed = GetChannelDepth(hrzFileInfo.Hdr, tKey);
                                break;
                            }
                        case "Отчет по скважине":
                            {
                                discretFrameSpeed = GetChannelDepth(hrzFileInfo.Hdr, tKey);
                                break;
                            }
                    }
                }
            }

            // The header depth bounds come from the file info unless they are zero, in which case
            // the requested interval's bounds are used. Either way the result is truncated to the
            // LAS precision.
            try
            {
                // ЗАГОЛОВОК LAS
                lasWriter.SaveHeaderBlock(times, hrzFileInfo, cfg, condition, plt,
                    TruncateDepth(hrzFileInfo.DepthFrom == Decimal.Zero ? TruncateDepth((double)timeInterval.DepthFrom, hrzFileInfo) : (double)hrzFileInfo.DepthFrom , hrzFileInfo),
                    TruncateDepth(hrzFileInfo.DepthTo == Decimal.Zero ? TruncateDepth((double)timeInterval.DepthTo, hrzFileInfo) : (double)hrzFileInfo.DepthTo, hrzFileInfo));

                // ИНТЕРВАЛ. БЕГАЕМ ПО ГЛУБИНЕ
                bool firststep = false;

                // times maps a time to a depth in metres.
                if (!DoNotSaveInterval && times != null)
                {

                    bool zavershit = false;

                    foreach (var tT in times) // цикл по времени, глубина в метрах
                    {

                        // The first entry whose depth is at or above the requested start, meaning
                        // numerically not greater than DepthFrom, opens the interval. Only one
                        // record is read for it.
                        if ((double)timeInterval.DepthFrom >= tT.Value && !firststep)
                        {	// дошли  до старта периода - читаем по одной записи
                            firststep = true;
                            // If this opening depth is already past DepthTo, the next iteration
                            // stops the loop after this single record.
                            zavershit = ((double)timeInterval.DepthTo < tT.Value); //			эта запись вдруг последняя!

                            byte[] bytearr = hr.GetNextRecords(1);

                            // An empty read means the file is exhausted, so the loop stops at the
                            // next entry.
                            if (bytearr.Count() == 0)
                            {
                                zavershit = true;
                            } //очевидно это и не нашлось нужной записи  - выход
                            else
                            {
                                if (!hr.IsWaveRecord(bytearr))
                                {
                                    RegData dd = hr.ConvertBytesToRegData(bytearr);
                                    lasWriter.SaveDataBlock(dd, true);      //первая запись
                                }
                            }
                        }
                        else
                        {
                            // Entries before the start point fall through here without reading
                            // anything, because firststep is still false.
                            if (zavershit) { break; }

                            if (firststep)
                            { //уже идем в пределах
                                // Inside the interval each time entry consumes one read of up to
                                // 255 units from the reader.
                                byte[] bytearr = hr.GetNextRecords(255);  //что там в файле неизвестеного по глубине

                                if (bytearr.Count() == 0) { break; } //очевидно это и не нашлось нужной записи  - выход

                                // The check comes after the read, so the record for the first
                                // depth beyond DepthTo is still saved. For example, with DepthTo
                                // 1500 and depths 1499.8 then 1500.2, both are written before the
                                // break.
                                zavershit = ((double)timeInterval.DepthTo < tT.Value); //			эта запись последняя!

                                if (!hr.IsWaveRecord(bytearr))
                                {
                                    RegData dd = hr.ConvertBytesToRegData(bytearr);
                                    lasWriter.SaveDataBlock(dd, true);
                                }
                                if (zavershit) { break; }
                            }
                        }

                    }
                }
                else if ( firststep == false)
                {
                    // Reached when DoNotSaveInterval is set or times is null, since firststep is
                    // still false here. The whole file is read until an empty chunk comes back.
                    while(true)
                    {
                        byte[] bytearr = hr.GetNextRecords(255);  //что там в файле неизвестеного по глубине?

                        if (bytearr.Length == 0) { break; } //очевидно это и не нашлось нужной записи  - выход
                        
                        if (!hr.IsWaveRecord(bytearr))
                        {
                            RegData dd = hr.ConvertBytesToRegData(bytearr);
                            if (PrepareRdForInterval(dd)) { lasWriter.SaveDataBlock(dd, true); }
                        }
                    }
                }


                {
                    // The GDT file is written before the LAS file is saved.
                    if (SaveLasGDT) lasWriter.SaveGdt(IO.BuildPath(Settings.AppCurrentDir, LasGdtPath));

                    lasWriter.Save();
                    ResultLasFile = lasWriter.LasFileName;

                    // The reader is disposed before the file moves, so it is finished with the
                    // source before that file is renamed.
                    hr.Dispose();
                    // The original file is renamed, not overwritten: the Remove call cuts up to
                    // (last backslash index + 3) characters right after that backslash, at most the
                    // whole file name, and "nab.bin" is appended; it throws if that target already
                    // exists.
                    int nameStart = hrzFileInfo.FilePath.LastIndexOf(@"\") + 1;
                    File.Move(hrzFileInfo.FilePath, hrzFileInfo.FilePath.Remove(nameStart, Math.Min(nameStart + 2, hrzFileInfo.FilePath.Length - nameStart)) + "nab.bin");
                    // The untouched copy taken at the start takes the original path again, leaving
                    // the source content at its old name.
                    File.Move(IO.BuildPath(Settings.AppCurrentDir, "tmp.bin"), hrzFileInfo.FilePath);
                }
            }
            catch (Exception e) { throw e; }

        }


    }
}
