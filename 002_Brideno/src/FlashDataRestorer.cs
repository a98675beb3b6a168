/*
 * Rebuilds registration intervals from a raw Flash dump. Each zone number recorded in an interval
 * is mapped to a fixed-size block, which is read from a .dat file by position or through an
 * MtPhysDataReader. The block is unpacked into a RegData, run through a DataProcessor, and written
 * as a new "[Restore]" interval. Subclasses tune the layout through the properties set in the
 * constructor and through virtual hooks that are called at fixed points of RestoreInterval.
 * ZonesDelta and FileZoneOffset can change while an interval is being restored, and the new values
 * carry over to later intervals on the same instance. A separate path copies a time-bounded run of
 * blocks out of a dump.
 */
namespace Brideno
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Threading.Tasks;
    using Brideno.Registration;
    using Brideno.Registrators;
    using SkiaSharp;

    public class FlashDataRestorer
    {
        /// <summary>
        /// Offers every subclass of FlashDataRestorer in this assembly (the base class itself is
        /// not included) and creates the chosen one by its full name. A cancelled choice, or a type
        /// that cannot be created as a FlashDataRestorer, does nothing.
        /// </summary>
        public static async Task DoExtractPartOfMTFile()
        {
            var types = Assembly.GetAssembly(typeof(FlashDataRestorer)).GetTypes().
                Where(x => x.IsSubclassOf(typeof(FlashDataRestorer))).ToArray();
            var t = GlobalUI.UI.OneItemSelection(types,null,"Укажите тип прибора") as Type;
            if(t != null)
            {
                var obj = Assembly.GetAssembly(typeof(FlashDataRestorer)).CreateInstance(t.FullName,true) as FlashDataRestorer;
                if(obj != null)
                {
                    await obj.ExtractPartOfMTFile();
                }
            }
        }
        /// <summary>
        /// All three prompts are shown even if no file was chosen. The extraction runs only when a
        /// file was picked and both answers parse as integers; otherwise the method returns without
        /// a message.
        /// </summary>
        public async Task ExtractPartOfMTFile()
        {
            try
            {
                var fileName = GlobalUI.UI.OpenFile("Укажите файл с данными из Flash", "Файл данных (*.dat)|*.dat");
                var sNum = await GlobalUI.UI.GetStringAsync("Укажите начальный номер записи", "");
                var sTime = await GlobalUI.UI.GetStringAsync("Укажите время записи (в минутах)", "");
                int startZone = 0;
                int timeM = 0;
                if (fileName != null)
                {
                    if (int.TryParse(sNum, out startZone) && int.TryParse(sTime, out timeM))
                    {
                        await ExtractPartOfMTFile(startZone, timeM, fileName);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Не удалось считать данные");
                await GlobalUI.UI.ShowErrorMessageBoxAsync("Не удалось считать данные\r\n" + ex.Message, "Lannolix2");
            }
        }
        
        private async Task ExtractPartOfMTFile(int startZone, int timeM, string fileName)
        {
            var pr = Progress.Show("Чтение данных", false, false);
            try
            {
                // A zone number below FileZoneOffset would give GetBufFromFile a negative file
                // position.
                if (startZone < FileZoneOffset)
                    throw new Exception("Номер зоны не может быть меньше " + FileZoneOffset);

                // The count uses integer math, giving records per second times seconds. With
                // CicleTimeMs 250 that is 4 per second, so 10 minutes gives 10*60*4 = 2400 blocks.
                int cnt = timeM * 60 * (1000 / CicleTimeMs);
                // The output goes next to the input, for example num_6000_time_10.dat, and
                // FileMode.Create overwrites an existing file.
                var outputFileName = Path.Combine(Path.GetDirectoryName(fileName), "num_" + startZone + "_time_" + timeM + ".dat");

                using (FileStream fs = new FileStream(fileName, FileMode.Open))
                {
                    using (FileStream fs2 = new FileStream(outputFileName, FileMode.Create))
                    {
                        var br = new BinaryReader(fs);

                        var bw = new BinaryWriter(fs2);
                        int zone = startZone;
                        int i = 0;
                        // Writes cnt zones, each ZoneSizeBytes long. Zone numbers step by
                        // ZonesDelta from startZone.
                        while (i++ < cnt)
                        {
                            Progress.SetValue(i, cnt);
                            // Only RecZone is set on the DepthMT because GetBufFromFile uses
                            // nothing else. With the defaults, each zone step of 4 moves 2048
                            // bytes, so the blocks are read back to back.
                            var data = GetBufFromFile(new DepthMT { RecZone = zone }, br);
                            bw.Write(data);
                            zone += ZonesDelta;
                        }
                    }
                }
                // Progress is closed before the message box appears. The finally also calls Close,
                // which covers the path where an exception escapes.
                if (pr) Progress.Close();
                await GlobalUI.UI.ShowMessageBoxAsync("Выполнено\r\n" + outputFileName, "Lannolix2");
            }
            finally
            {
                if (pr) Progress.Close();
            }
        }

        public FlashDataRestorer()
        {
            
            // Defaults describe one layout: 2048-byte blocks, zone 6000 at byte 0, and zone
            // numbers rising by 4 per block. Each unit of zone number is therefore 2048/4 = 512
            // bytes of file.
            ZoneSizeBytes = 2048;
            FileZoneOffset = 6000;
            ZonesDelta = 4;
            
            // MainDataOffset is the index in RegData.DataB that receives the first 16-bit word of
            // a block.
            MainDataOffset = 35;
            FillAbsent = true;
            ZonesTagName = "MT_ZONES";
            ReplaceDepth = true;
            // CicleTimeMs is used only to turn minutes into a block count when extracting.
            CicleTimeMs = 250;
        }
        /// <summary>
        /// Размер блока данных
        /// </summary>
        public int ZoneSizeBytes { get; set; }
        /// <summary>
        /// FileZoneOffset is the zone number stored at byte 0 of the dump; FindDatFileZonesOffset
        /// may replace it.
        /// </summary>
        public int FileZoneOffset { get; set; }
        /// <summary>
        /// ZonesDelta is the step between consecutive zone numbers; ScanZoneDelta may set it to 8
        /// or 12.
        /// </summary>
        public int ZonesDelta { get; set; }
        public int MainDataOffset { get; set; }

        /// <summary>
        /// FillAbsent makes GetZonesFromInterval interpolate the zones missing between recorded
        /// ones.
        /// </summary>
        public  bool FillAbsent { get; set; }
        /// <summary>
        /// ZonesTagName is the name of the interval's binary tag that holds the zone list.
        /// </summary>
        public  string ZonesTagName { get; set; }
        /// <summary>
        /// When ReplaceDepth is true, records get evenly spaced depths counted down from the top;
        /// otherwise they keep their recorded depth.
        /// </summary>
        public  bool ReplaceDepth { get; set; }
        /// <summary>
        /// Время цикла в мс
        /// </summary>
        public int CicleTimeMs { get; set; }
        /// <summary>
        /// DoScanDatFile enables a single search of the .dat file for the real FileZoneOffset, done
        /// on the first interval restored from a file.
        /// </summary>
        public bool DoScanDatFile { get; set; }
        /// <summary>
        /// DatFileScaned is set after that search, so later intervals on this instance reuse the
        /// offset it found.
        /// </summary>
        protected bool DatFileScaned { get; set; }

        /// <summary>
        /// Returning false skips the channel calculation and the DataProcessor for this record. The
        /// raw record has already been written to the .rd file by then.
        /// </summary>
        protected virtual bool PrepareData(RegData rd)
        {
            return true;
        }
        /// <summary>
        /// Runs after the spectrum windows are filled and before session channels are merged.
        /// Channels set here are kept, because the merge only adds keys that are missing.
        /// </summary>
        public virtual void PrepareRegistredData(RegistredData data, RegData rd)
        {

        }

        /// <summary>
        /// Called once for each interval file, before that file is opened.
        /// </summary>
        protected virtual void AfterFilesSelect()
        {

        }
        protected virtual void BeforeWriteInterval(RecordInterval interval, RecSession s)
        {

        }
        protected virtual void AfterWriteInterval(RecordInterval interval, RecSession s)
        {

        }
        /// <summary>
        /// Runs before the config is loaded. The config file is chosen by plan.PriborName, so a
        /// change made here affects which .pcfg is read.
        /// </summary>
        protected virtual void PreparePlanshet(Planshet p)
        {

        }
        protected virtual void PrepareCfg(PriborConfig cfg)
        {

        }
        
        /// <summary>
        /// Runs right after the interval is opened and before its zones are extracted.
        /// </summary>
        protected virtual void AfterOpenInterval(RecordInterval interval)
        {

        }
        public async Task RestoreInterval()
        {
            var ss = GlobalUI.UI.OpenIntervals(true);
            if (ss != null)
            {
                await RestoreInterval(ss, null);
            }
        }
        /// <summary>
        /// Without a reader, the user picks the .dat file first; cancelling returns without a
        /// message. With a reader, the blocks come from it and the .dat name is empty. A failure or
        /// cancel on any interval stops the loop, so the remaining intervals are skipped.
        /// </summary>
        public async Task RestoreInterval(string[] ints, MtPhysDataReader physReader)
        {
            Exception exx = null;
            string datFile = null;

            if (physReader == null)
            {
                datFile = await GlobalUI.UI.OpenFileAsync("Укажите файл с данными из Flash", "Файл данных (*.dat)|*.dat");
            }

            bool pr = false;
            // step records that an exception was caught. The error message is then shown after the
            // finally has closed the progress window.
            int step = 0;
            try
            {
                string datFileName;
                List<string> newIntervalFiles = new List<string>();
                if (physReader == null)
                {
                    if (datFile == null) return;
                    datFileName = datFile;
                }
                else
                {
                    datFileName = "";
                }

                pr = Progress.Show("Преобразование интервалов");
                foreach (string intFile in ints)
                {
                    // The hook runs before each interval, so a subclass can reset per-interval
                    // state here.
                    AfterFilesSelect();
                    var fName = RestoreInterval(intFile, datFileName, physReader);
                    newIntervalFiles.Add(fName);
                }
                if (pr) Progress.Close();
                await GlobalUI.UI.ShowMessageBoxAsync("Обработка выполнена", "Чтение данных Flash");
                // KIP files are offered only when at least one interval was restored, which
                // guarantees that kipInts[0] exists below.
                bool prKip = newIntervalFiles.Count > 0;
                if (prKip)
                {
                    prKip = await GlobalUI.UI.ShowQuestionMessageBoxAsync("Создать файлы для КИП?", "Чтение данных Flash");
                }
                if (prKip)
                {
                    pr = Progress.Show("Создание файлов для КИП");
                    var kipFolder = RegPaths.RegistrationDataPath + "KIP\\";
                    var kipInts = newIntervalFiles.Select(f => new RecordInterval(f, true)).ToList();
                    if (!Directory.Exists(kipFolder))
                        Directory.CreateDirectory(kipFolder);
                    // The dated subfolder is named after the device of the first restored
                    // interval, even when several intervals are processed.
                    kipFolder += StringExtentions.GetDateString(true) +
                        " (" + kipInts[0].IntervalInfo.DeviceName + ")\\";
                    if (!Directory.Exists(kipFolder))
                        Directory.CreateDirectory(kipFolder);
                    LasWritingParamsExtentions.CreateFiles(kipInts, kipFolder, kipInts[0].IntervalInfo.Planshet.LasWritingParams);
                    new Process
                    {
                        StartInfo = { FileName = kipFolder }
                    }.Start();
                }
            }
            catch (Exception ex)
            {
                exx = ex;
                step = 1;
                
            }
            finally
            {
                if (pr) Progress.Close();
            }
            if (step == 1)
            {
                string msg = "Не удалось считать данные.\r\n" + exx.Message;
                // The message adds the inner exception's text when there is one, one level deep.
                if (exx.InnerException != null)
                    msg += "\r\n" + exx.InnerException.Message;
                Logger.LogError(exx, "Чтение данных Flash");

                await GlobalUI.UI.ShowMessageBoxAsync(msg, "Чтение данных Flash");
            }
        }

        /// <summary>
        /// Maps a zone number to a byte position by multiplying (RecZone - FileZoneOffset) by
        /// ZoneSizeBytes/ZonesDelta. With the defaults, zone 6008 is at (6008-6000)*512 = 4096.
        /// </summary>
        public virtual byte[] GetBufFromFile(DepthMT z, BinaryReader br)
        {
            long offset = ((long)z.RecZone - FileZoneOffset) * (ZoneSizeBytes / ZonesDelta);
            // The stream is moved only when it is not already in place, so sequential reads skip
            // the seek.
            if (br.BaseStream.Position != offset) br.BaseStream.Position = offset;
            byte[] data = new byte[ZoneSizeBytes];
            // Near the end of the file, only the remaining bytes are read and the rest of the
            // buffer stays zero. At or past the end, the Max(0, …) makes the read empty and an
            // all-zero block is returned.
            if (br.BaseStream.Length - br.BaseStream.Position < ZoneSizeBytes)
            {
                br.Read(data, 0, (int)Math.Max(0, br.BaseStream.Length - br.BaseStream.Position));
            }
            else
            {
                data = br.ReadBytes(ZoneSizeBytes);
            }
            return data;
        }
        /// <summary>
        /// Treats index as a 512-byte unit. The offset is accepted when the int there equals zone
        /// and the int ZoneSizeBytes further on equals zone + ZonesDelta. For example, index 0
        /// holding 6000 with 6004 at byte 2048 passes.
        /// </summary>
        private bool CheckValidOffset(long index, BinaryReader br, int zone)
        {
            if (index < 0) return false;

            br.BaseStream.Position = index * 512;
            int a = br.ReadInt32();
            if (a == zone)
            {
                br.BaseStream.Seek(512 * index + ZoneSizeBytes, SeekOrigin.Begin);
                int b = br.ReadInt32();
                if (a == b - ZonesDelta)
                {
                    return true;
                }
            }
            return false;
            
        }
        /// <summary>
        /// Returns the zone number that would sit at byte 0, in 512-byte units, or -1 when no match
        /// is found. For example, zone 6100 found at index 40 gives 6060, and GetBufFromFile then
        /// reads (6100-6060)*512 = 40*512.
        /// </summary>
        private int FindDatFileZonesOffset(string datFile, int zone, StringBuilder log = null)
        {
            Progress.SetCaption("Сканирование DAT файла");
            using (var fs = new FileStream(datFile, FileMode.Open))
            {
                var br = new BinaryReader(fs);
                long offset = 0;
                long ind = zone - FileZoneOffset;
                // First checks the position expected under the current FileZoneOffset. The length
                // test ensures the second int can still be read. On a match, the current offset is
                // kept.
                if (ind * 512 + ZoneSizeBytes + 4 <= fs.Length && CheckValidOffset(ind, br, zone)) return FileZoneOffset;
                // Otherwise every 512-byte index from 0 is tried. The scan stops two blocks before
                // the end of the file.
                while (fs.Position < fs.Length - ZoneSizeBytes * 2)
                {
                    if (CheckValidOffset(offset, br, zone))
                    {
                        return zone - ((int)offset);
                    }

                    Progress.SetValue(fs.Position, fs.Length);
                    fs.Seek(512 * offset, SeekOrigin.Begin);
                    int a = br.ReadInt32();
                    if (a == zone)
                    {
                        fs.Seek(512 * offset + ZoneSizeBytes, SeekOrigin.Begin);
                        int b = br.ReadInt32();
                        if (a == b - ZonesDelta)
                        {
                            return zone - ((int)offset);
                        }
                    }
                    offset++;
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns the first int of zone z's block; in a valid block this is the zone number
        /// itself.
        /// </summary>
        private int ReadZoneFromBuf(int z, MtPhysDataReader physReader, Stream fs)
        {
            byte[] buf = new byte[4096];
            if (physReader != null)
            {
                buf = physReader.GetData(z, 4096);
            }
            else
            {
                buf = GetBufFromFile(new DepthMT(z,0,System.DateTime.Now), new BinaryReader(fs));
            }
            var br2 = new BinaryReader(new MemoryStream(buf));
            return br2.ReadInt32();
        }
        /// <summary>
        /// Probes only when a physReader is given. For each of the first 100 recorded zones, it
        /// checks whether zone zz and zone zz+8 (or zz+12) each read back their own number. The
        /// first candidate that passes for a third time becomes ZonesDelta. If neither passes three
        /// times, ZonesDelta is unchanged.
        /// </summary>
        private void ScanZoneDelta(Dictionary<int, DepthMT> zones, MtPhysDataReader physReader, string datFile)
        {
            FileStream fs = null;
            if (physReader == null && File.Exists(datFile))
            {
                fs = File.OpenRead(datFile);
            }
            try
            {
                Dictionary<int, int> deltas = new Dictionary<int, int>();
                deltas.Add(8, 0);
                deltas.Add(12, 0);
                if (physReader != null)
                {
                    var _zs = zones.Keys.ToArray();
                    for (int i = 0; i < 100; i++)
                    {
                        if (i < _zs.Length)
                        {
                            var zz = _zs[i];
                            foreach (var de in deltas.Keys.ToArray())
                            {
                                var vz = zz + de;
                                if(ReadZoneFromBuf(zz, physReader, fs)== zz && ReadZoneFromBuf(vz, physReader, fs) == vz)
                                {
                                    deltas[de]++;
                                    if (deltas[de] > 2)
                                    {
                                        ZonesDelta = de;
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                // The file stream opened above is closed here whether or not a delta was found.
                if (fs != null)
                {
                    fs.Close();
                }
            }
        }
        /// <summary>
        /// Restores one interval file and returns the path of the new "[Restore]" interval. Zones
        /// are listed first, then each block is read, unpacked and fed to a DataProcessor backed by
        /// a temporary file. The raw records are written to intervalFile + ".rd".
        /// </summary>
        protected virtual string RestoreInterval(string intervalFile, string datFile, MtPhysDataReader physReader)
        {
            var intIn = new RecordInterval(intervalFile, false, false);
            AfterOpenInterval(intIn);
            var intInfo = intIn.IntervalInfo;
            // When datFile exists, its real length limits the highest accepted zone number;
            // otherwise the fixed length here is used.
            long datFileLen = 3972837888L;
            if (File.Exists(datFile))
            {
                datFileLen = (new FileInfo(datFile)).Length;
            }
            // This first pass, without filling, only gives ScanZoneDelta the recorded zones. The
            // upper bound is FileZoneOffset + length/(ZoneSizeBytes/ZonesDelta); for example, a
            // 2,048,000-byte file with the defaults gives 6000 + 4000 = 10000.
            var zones = GetZonesFromInterval(intIn, ZonesTagName, ZonesDelta, false, "k_z", FileZoneOffset,
                FileZoneOffset + (int)(datFileLen / (ZoneSizeBytes / ZonesDelta)), TryRestoreTail, ZonesDelta * 20);
            ScanZoneDelta(zones, physReader, datFile);
            // Repeated after ScanZoneDelta, so the zone step, the bounds and maxDev
            // (ZonesDelta*20, which is 80 for a step of 4) use the detected delta.
            var zones2 = GetZonesFromInterval(intIn, ZonesTagName, ZonesDelta, FillAbsent, "k_z", FileZoneOffset,
                FileZoneOffset + (int)(datFileLen / (ZoneSizeBytes / ZonesDelta)), TryRestoreTail, ZonesDelta * 20);
            bool pr = Progress.Show("Восстановление данных из Flash");
            DataProcessor dp = new DataProcessor();
            // The temporary file backs the DataProcessor and is deleted in the finally.
            var tmpFile = Path.GetTempFileName();
            FileStream datStream = null;
            try
            {
                var plan = intInfo.Planshet;
                PreparePlanshet(plan);
                // The config is read from RegPaths.CfgPath + PriborName + ".pcfg".
                var cfg = PriborConfig.FromFile(RegPaths.CfgPath + plan.PriborName + ".pcfg");
                PrepareCfg(cfg);
                dp.SaveDataTuQueue = false;
                dp.SetContext(plan, cfg);
                dp.Create(intInfo.Step, tmpFile);
                double speed = 0.0;
                // The offset search runs at most once per instance, only for .dat input, and uses
                // the first key in zones2. A result of -1 keeps the current FileZoneOffset.
                if (zones2.Count > 0 && DoScanDatFile && !DatFileScaned && physReader == null)
                {
                    var offset = FindDatFileZonesOffset(datFile, zones2.ToArray()[0].Key);
                    if (offset >= 0)
                    {
                        FileZoneOffset = offset;
                    }
                    Progress.SetCaption("Восстановление данных из Flash");
                    DatFileScaned = true;
                }
                // The .rd file is recreated for each restore and receives every record, including
                // ones that PrepareData rejects.
                using (var finalFileStream = new FileStream(intervalFile + ".rd", FileMode.Create))
                {
                    if (physReader == null)
                    {
                        datStream = new FileStream(datFile, FileMode.Open);
                    }

                    // The depth counter starts at Count*Step and drops by Step for each zone. For
                    // example, 3 zones with Step 10 get 30, 20 and 10 when ReplaceDepth is set.
                    int depth = zones2.Count * intInfo.Step;
                    int p = 0;
                    foreach (var z in zones2.Values)
                    {
                        Progress.SetValue(p++, zones2.Count);
                        // Cancelling throws, which ends this interval and, through the caller's
                        // catch, the whole batch; the finally still cleans up.
                        if (Progress.Canceling)
                        {
                            throw new Exception("Действие отменено");
                        }

                        byte[] buf = new byte[ZoneSizeBytes];
                        if (physReader == null)
                        {
                            buf = GetBufFromFile(z, new BinaryReader(datStream));
                        }
                        else
                        {
                            buf = physReader.GetData(z.RecZone, ZoneSizeBytes);
                        }

                        var rd = new RegData();

                        rd.DepthCM = (ReplaceDepth ? depth : z.Depth);

                        // The session record at the recorded depth supplies speed and mark. When
                        // there is none, the speed from the last matched record carries over.
                        var sessRec = intIn.Session.GetData(z.Depth);
                        if (sessRec != null)
                        {
                            speed = sessRec.Speed;
                            rd.Mark = sessRec.MM;
                        }
                        depth -= intInfo.Step;
                        rd.TrueDepth = z.Depth;
                        rd.Speed = speed;
                        rd.Time = z.Time;
                        rd.DataA = new ushort[16];
                        // DataB holds MainDataOffset leading words before the block data. With the
                        // defaults, the 1024 words of a block land at indexes 35 to 1058, and the
                        // rest stay 0.
                        rd.DataB = new ushort[ZoneSizeBytes + MainDataOffset];
                        var br2 = new BinaryReader(new MemoryStream(buf));
                        for (int i = 0; i < ZoneSizeBytes / 2; i++)
                        {
                            var w = br2.ReadUInt16();
                            int index = i + MainDataOffset;
                            // The index check skips words that would fall outside DataB, for
                            // example when MainDataOffset is negative.
                            if (index >= 0 && index < rd.DataB.Length)
                            {
                                rd.DataB[index] = w;
                            }
                        }
                        rd.HasNewData = true;
                      

                        rd.Serrialize(finalFileStream);
                        if (PrepareData(rd))
                        {
                            var dd = new RegistredData(rd, cfg, plan);
                            int wn = 1;
                            // The counter wn starts at 1, and each spectrum's call returns the
                            // value passed to the next spectrum.
                            foreach (var spc in plan.Spectrs)
                            {
                               wn = spc.SeWindowsSumChannels(dd, wn);
                            }
                            PrepareRegistredData(dd, rd);
                            if (sessRec != null)
                            {
                                // Session channels fill only the keys that the calculation and
                                // PrepareRegistredData did not produce.
                                foreach (var k in sessRec.Chanels.Keys)
                                {
                                    if (!dd.Chanels.ContainsKey(k))
                                    {
                                        dd.Chanels[k] = sessRec.Chanels[k];
                                    }
                                }
                            }
                            dp.AddData(rd, dd);
                        }
                    }
                }

                var fileName = intInfo.FileName;
                // The result is placed next to the source interval with a "[Restore] " prefix, and
                // the name is shortened by LimitFileNameLen.
                var destIname = Path.GetDirectoryName(fileName) + "\\[Restore] " + Path.GetFileName(fileName);
                destIname = Utils.LimitFileNameLen(destIname);
                var sess = dp.Session;
                // The interval info is re-initialised with the depth range of the rebuilt session
                // before it is written.
                intInfo.Init(plan, new DepthDiapason(sess.MinIndex, sess.MaxIndex), sess);
                BeforeWriteInterval(intIn, dp.Session);
                RecordInterval.WriteInterval(dp.Session, intInfo, destIname);
                AfterWriteInterval(intIn, dp.Session);
                return destIname;
            }
            finally
            {
                if (datStream != null)
                {
                    datStream.Close();
                }
                if (pr) Progress.Close();
                dp.Close();
                if (File.Exists(tmpFile))
                {
                    File.Delete(tmpFile);
                }
            }
        }
        /// <summary>
        /// Tail extrapolation in GetZonesFromInterval is off unless a subclass overrides this.
        /// </summary>
        public virtual bool TryRestoreTail {  get { return false; } }
        /// <summary>
        /// Builds an ordered map of zone number to DepthMT. It reads the tagged list, or the zone
        /// channel of the session when there is none. It then drops outliers, optionally adds an
        /// extrapolated tail zone, and optionally interpolates the missing zones between
        /// neighbours.
        /// </summary>
        public static Dictionary<int, DepthMT> GetZonesFromInterval(RecordInterval interval, string tagName, int zonesDelta, bool fillAbsent,
            string zoneChName, int minZ, int maxZ, bool tryRestoreTail, int maxDev)
        {
            var intInfo = interval.IntervalInfo;
            Dictionary<int, DepthMT> zones = new Dictionary<int, DepthMT>();
            BinaryTag zBin = null;
            // No break here, so if several tags share the name, the last one is used.
            foreach (var bt in intInfo.Tag)
            {
                if (bt.Name == tagName) zBin = bt;
            }
            if (zBin != null && zBin.Data.Length > 0)
            {
                var zMem = new MemoryStream(zBin.Data);
                var zbr = new BinaryReader(zMem);
                // Each entry is 16 bytes: int zone number, int depth, and a double OLE Automation
                // date. Zone 0 is skipped, and for a repeated number the first entry is kept. minZ
                // and maxZ are not applied to tag entries.
                while (zMem.Position < zMem.Length)
                {
                    int recNum = zbr.ReadInt32();
                    int count = zbr.ReadInt32();
                    var dt = DateTime.FromOADate(zbr.ReadDouble());
                    if (recNum != 0)
                    {
                        if (!zones.ContainsKey(recNum))
                        {
                            zones.Add(recNum, new DepthMT(recNum, count, dt));
                        }
                    }
                }
            }
            if(zBin == null || zones.Count == 0)
            {
                var sess = interval.Session;
                // Walks from MaxIndex down by Step. MinIndex itself is not read. The first
                // occurrence of a zone within [minZ, maxZ] wins, with DestIndex as its depth.
                for (long i = sess.MaxIndex; i > sess.MinIndex; i -= sess.Step)
                {
                    var osr = sess.GetData(i);
                    if(osr != null)
                    {
                        if(osr.Chanels.ContainsKey(zoneChName))
                        {
                            int z = (int)osr.Chanels[zoneChName];
                            if(!zones.ContainsKey(z) && z>=minZ && z<= maxZ)
                            {
                                zones.Add(z, new DepthMT(z, (int)osr.DestIndex, osr.Time));
                            }
                        }
                    }
                }
            }
            //filter
            int maxDeviation = maxDev; //фильтруем выбросные зоны
            Dictionary<int, DepthMT> zones2 = new Dictionary<int, DepthMT>();
            var zonesArr = zones.Values.ToArray();
            // The first and last zones are never kept, so fewer than three zones yield an empty
            // result. A zone is dropped only if it is more than maxDev away from both neighbours;
            // for example, with 80, the sequence 6000, 9000, 6008 loses 9000.
            for (int i = 1; i < zonesArr.Length - 1; i++)
            {
                var zone = zonesArr[i];
                int z = zone.RecZone;
                int z1 = zonesArr[i - 1].RecZone;
                int z2 = zonesArr[i + 1].RecZone;
                if (Math.Abs(z - z1) > maxDeviation && Math.Abs(z - z2) > maxDeviation) continue;
                zones2.Add(zone.RecZone, zone);
            }
            zones = zones2;
            zonesArr = zones.Values.ToArray();
            if (tryRestoreTail && zonesArr.Length > 2)
            {
                int sensivelity = 300;
                var z1 = zonesArr[0];
                var z2 = zonesArr[zonesArr.Length - 1];
                int zDelta = (z2.RecZone - z1.RecZone) / zonesDelta;
                // startDepth is the end of the depth range that the direction of the interval
                // points to.
                int startDepth = intInfo.Direction == RecDirection.Up ? (int)intInfo.Diapason.Up : (int)intInfo.Diapason.Down;
                // Extrapolation runs only when the last zone's depth is more than 300 away from
                // startDepth.
                if (zDelta > 0 && Math.Abs(z2.Depth - startDepth) > sensivelity)
                {
                    // The slope of the first-to-last span is extended. For example: first zone
                    // 6000 at 1000, last 6400 at 600, step 4, startDepth 200. Then zDelta is 100,
                    // delta is 100*400/400 = 100, and the zone 6400+100*4 = 6800 is added at depth
                    // 200.
                    int delta = (int)(zDelta * (double)(z2.Depth - startDepth) / (z1.Depth - z2.Depth));
                    int trueZn = z2.RecZone + delta * zonesDelta;

                    // A negative result, where startDepth lies back toward the first zone, adds
                    // nothing, and neither does a zone number already present.
                    if (delta > 0 && !zones.ContainsKey(trueZn))
                    {
                        zones.Add(trueZn, new DepthMT(trueZn, startDepth, intInfo.EndDateTime));
                    }
                }
            }

            var zones3 = new Dictionary<int, DepthMT>();
            if (zones.Count > 0)
            {
                DepthMT? prev = null;
                foreach (var zone in zones.Values)
                {
                    if (fillAbsent)
                    {
                        if (prev != null)
                        {
                            // Adds every step between two consecutive zones, with depth and time
                            // interpolated linearly. For example: 6000 at 1000 and t, 6012 at 970
                            // and t+3 s, step 4. This gives 6004 at 990 and t+1 s, and 6008 at 980
                            // and t+2 s; depth uses integer division.
                            for (int n = prev.Value.RecZone + zonesDelta; n < zone.RecZone; n += zonesDelta)
                            {
                                int delta1 = (zone.RecZone - prev.Value.RecZone) / zonesDelta;
                                int delta2 = (n - prev.Value.RecZone) / zonesDelta;
                                int dep = prev.Value.Depth;
                                if (delta2 != 0 && delta1 != 0)
                                {
                                    dep = prev.Value.Depth + delta2 * (zone.Depth - prev.Value.Depth) / delta1;
                                }
                                var dt = prev.Value.Time.AddMilliseconds(delta2 / (double)delta1 * ((zone.Time - prev.Value.Time).TotalMilliseconds));
                                var z1 = new DepthMT(n, dep, dt);
                                if (!zones3.ContainsKey(n))
                                {
                                    zones3.Add(n, z1);
                                }
                                else
                                {
                                    zones3[n] = z1;
                                }
                            }
                        }
                    }
                    // Interpolated zones are inserted before their upper neighbour, so the result
                    // stays in zone order when the input is ascending. A zone that is already
                    // present is replaced.
                    if (!zones3.ContainsKey(zone.RecZone))
                    {
                        zones3.Add(zone.RecZone, zone);
                    }
                    else
                    {
                        zones3[zone.RecZone] = zone;
                    }
                    prev = zone;
                }
            }
            return zones3;
        }

    }
}
