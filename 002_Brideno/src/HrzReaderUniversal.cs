/*
 * Converts a recorded device file into saved intervals. The public entry builds a device config,
 * asks a processor for a list of conditions, and runs one conversion per condition. Each
 * conversion does the following: it prepares a copy of the layout, and for the oldest format it
 * repacks the file. It then walks the fixed-size frames while keeping a running clock in step with
 * the time stamps in the frames, and maps times to depths through the optional time-to-depth
 * table. The accepted frames go into a queue backed by a temporary file. From that queue it writes
 * the interval, and optionally a LAS file and a station file, plus a text log.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using Brideno.Registration;
using Brideno.Registrators;

namespace Brideno
{
    /// <summary>
    /// Клас для чтения данных из файла
    /// </summary>
    public class HrzReaderUniversal
    {
        /// <summary>
        /// Не сохранять интервал. Используется для анализа качества
        /// </summary>
        public bool DoNotSaveInterval { get; set; }

        /// <summary>
        /// Сохранять в las
        /// </summary>
        public bool SaveLasGDT { get; set; }

        /// <summary>
        /// Путь, куда сохранится las
        /// </summary>
        public string LasGdtPath { get; set; }

        /// <summary>
        /// Файл las, в который сохранились данные
        /// </summary>
        public string ResultLasFile { get; set; }

        /// <summary>
        /// Делать файл со статистикой (от времени)
        /// </summary>
        public bool MakeStationFile { get; set; }

        protected virtual bool PrepareRdForInterval(RegData rd)
        {
            return true;
        }

        /// <summary>
        /// Чтение и сохранение данных с отображением прогресса
        /// </summary>
        public void ConvertToInterval(HrzFileInfo hrzFileInfo, Dictionary<double, double> times, LasDepthTimeInterval timeInterval)
        {
            // The config takes its name from the file settings and its channels from the layout of
            // the file. Only the macro functions come from the config XML on disk, and only when
            // that file exists; otherwise they are left as the new object has them.
            var cfgData = new PriborConfig();
            cfgData.Name = hrzFileInfo.Settings.Name;
            cfgData.Chanels = hrzFileInfo.Planshet.Channels;

            var cfgFile = Path.Combine(RegPaths.CfgPath, hrzFileInfo.Planshet.PriborName + ".xml");
            var cfgOnDisk = File.Exists(cfgFile) ? PriborConfig.FromFile(cfgFile) : null;
            if (cfgOnDisk != null)
            {
                cfgData.MacroFunctions = cfgOnDisk.MacroFunctions;
            }
            // The processor named in the settings supplies the conditions. Each condition gets a
            // full, separate pass over the file, and its text becomes part of the output file
            // name, so several conditions give several outputs.
            var conditions = Brideno.HorizProcessors.HorizDataProcessor.Create(hrzFileInfo.Settings.ProcessingClass).GetConditions(hrzFileInfo);

            foreach (var c in conditions)
            {
                ConvertToInterval(hrzFileInfo, hrzFileInfo.Planshet, cfgData, times, timeInterval, c);
            }
        }

        /// <summary>
        /// Заполняем калибровками из файла
        /// </summary>
        public static void LoadCalibrations(HrzFileInfo info, Planshet plt)
        {
            // Without the assembly flag, the first serial number becomes the default device number
            // for every curve. The curves are then prepared for recording, and the method returns
            // early.
            if (info.Settings.IsAsm == false)
            {
                plt.PriborNumber.Default = info.Header.PribSN1.ToString();
                plt.PrepareCurvesForRecord();
                return;
            }

            // Both serial numbers are assigned only when there are at least two variable devices
            // and the second serial number is non-zero. In every other case the first serial
            // number is used as the default, and the curves are prepared in both branches.
            var vars = plt.GetVariblePribors();
            if (vars.Length > 1 && info.Header.PribSN2 != 0)
            {
                plt.PriborNumber.SetNumber(vars[0], info.Header.PribSN1.ToString());
                plt.PriborNumber.SetNumber(vars[1], info.Header.PribSN2.ToString());
            }
            else
            {
                plt.PriborNumber.Default = info.Header.PribSN1.ToString();
            }
            plt.PrepareCurvesForRecord();
        }

        /// <summary>
        /// Estimates seconds per frame from the time stamps of two frames that lie 10 blocks in
        /// from each end of the data. The 1024-byte header is skipped. Any failure, too few blocks,
        /// or an invalid time stamp returns the supplied default.
        /// </summary>
        private double GetRealTimeStep(double defaultStep, HrzFileInfo hrzFileInfo)
        {
            try
            {
                var blockSize = hrzFileInfo.Header.BlockSize;
                using (System.IO.FileStream fs = System.IO.File.Open(hrzFileInfo.FullFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    // Counts whole blocks after the 1024-byte header. For example, with a block
                    // size of 512 and a file length of 1024 + 51200 bytes, this gives 100 blocks.
                    var blockCount = (fs.Length - 1024) / blockSize;
                    byte[] buffer;
                    // Fewer than 20 blocks would let the two sample positions, 10 blocks in from
                    // each end, meet or cross.
                    if (blockCount < 20)
                    {
                        return defaultStep;
                    }
                    buffer = new byte[blockSize];
                    fs.Seek(1024 + blockSize * 10, System.IO.SeekOrigin.Begin);
                    long firstPosition = fs.Position;
                    fs.Read(buffer, 0, blockSize);
                    Brideno.HrzFrameTime firstTime = new Brideno.HrzFrameTime(buffer);

                    // With 100 blocks, the first sample is block 10 and this one is block 90.
                    fs.Seek(1024 + (blockCount - 10) * blockSize, System.IO.SeekOrigin.Begin);
                    long lastPosition = fs.Position;
                    fs.Read(buffer, 0, blockSize);
                    Brideno.HrzFrameTime lastTime = new Brideno.HrzFrameTime(buffer);

                    if (firstTime.Valid == false)
                    {
                        return defaultStep;
                    }
                    if (lastTime.Valid == false)
                    {
                        return defaultStep;
                    }
                    // Gives blockCount minus 20 blocks, which is 80 in the example above. If the
                    // two time stamps differ by 40 s, the result is 0.5 s per block.
                    var blocksBetween = (lastPosition - firstPosition) / blockSize;
                    return (lastTime.Time - firstTime.Time).TotalSeconds / blocksBetween;
                }
            }
            catch { }

            return defaultStep;
        }

        /// <summary>
        /// Fills the well description with the field and hole name. It then adds a name/value entry
        /// for each browsable header property whose value is not null, using the property's display
        /// name.
        /// </summary>
        private WellInfo CreateWellInfo(HrzHeader hrzHeader)
        {
            var wellInfo = new WellInfo();

            wellInfo.Fld = hrzHeader.Field;
            wellInfo.Well = hrzHeader.Hole;

            var properties = from PropertyDescriptor p in TypeDescriptor.GetProperties(typeof(HrzHeader)).Cast<PropertyDescriptor>() where p.IsBrowsable select p;
            foreach (var property in properties)
            {
                object value = property.GetValue(hrzHeader);
                if (value != null)
                {
                    // Embedded NUL characters are stripped from the value's text before it is
                    // stored.
                    var text = value.ToString().Replace("\0", "");
                    wellInfo.ReferInfo.Data.Add(new ReferInfoData(property.DisplayName, text));
                }
            }

            return wellInfo;
        }

        /// <summary>
        /// Чтение и сохранение данных
        /// </summary>
        public void ConvertToInterval(HrzFileInfo hrzFileInfo, Planshet plt, PriborConfig cfg, Dictionary<double, double> times, LasDepthTimeInterval timeInterval, string condition)
        {
            // All later changes to record points and numbers are made on the object returned by
            // CloneXml, not on the layout that was passed in.
            plt = plt.CloneXml() as Planshet;
            var stationSaver = new HrzStationSaver(plt, cfg);
            // Sets the station skip count to about 5 seconds' worth of frames, truncated. For
            // example, a 0.5 s step gives 10 and a 2 s step gives 2.
            stationSaver.SkipCount = (int)(5 / hrzFileInfo.RealTimeStepS);

            bool progress = Progress.Show("Сохранение: " + hrzFileInfo.Settings.Name, false);
            LoadCalibrations(hrzFileInfo, plt);

            // When the config flag is set, the total assembly length in metres is subtracted from
            // every interpolated depth further down.
            decimal asmShift = 0;
            if (Reg3Config.Instance.ShiftAsmLenght)
            {
                asmShift = hrzFileInfo.Header.Asm.TotalLengthM;
            }

            // The assembly offset is added to every curve's record point. If there is no depth
            // table, the next block overwrites it with 0, because frames then carry only a running
            // counter and not a real depth.
            decimal asmOffset = hrzFileInfo.Header.GetAsmOffsetM();

            foreach (var curve in plt.Curves)
            {
                curve.RecordPoint += asmOffset;
            }

            if (times == null)
            {
                foreach (var curve in plt.Curves)
                {
                    curve.RecordPoint = 0;
                }
            }

            // For structure version 2 with more than one acoustic channel, the registration
            // frequency is replaced by the step in milliseconds. For example, 0.25 s becomes 250.
            if (hrzFileInfo.Header.StructVer == 2 && plt.Acoustics.Count > 1)
            {
                hrzFileInfo.Header.RegFreq = (int)(hrzFileInfo.RealTimeStepS * 1000);
            }

            var tuQueue = new Brideno.Registrators.DataProcessor() { SaveDataTuQueue = false };
            string tempQueue = Path.GetTempFileName();
            try
            {
                double QQl = hrzFileInfo.RealTimeStepS;

                // Counter-difference channels get the registration frequency as their cycle. These
                // are channel objects of the shared config, so the value carries over to later
                // condition passes.
                foreach (ChanelInfo chanelInfo in cfg.Chanels)
                {
                    if (chanelInfo.ProcessingType == ProcessingType.DiffByCounter)
                    {
                        chanelInfo.Cicle = hrzFileInfo.Header.RegFreq;
                    }
                }
                tuQueue.SetContext(plt, cfg);
                // The queue is backed by a temporary file that the finally block deletes.
                tuQueue.Create(10, tempQueue);

                double[] timeKeys = null,
                    depthValues = null;
                if (times != null && timeInterval != null)
                {
                    // Only table entries inside the requested time window are used. Each selected
                    // key has its depth stored at the same index in the parallel array.
                    timeKeys = times.Keys.Where(t => t >= timeInterval.BeginTime && t <= timeInterval.EndTime).ToArray();
                    depthValues = new double[timeKeys.Length];
                    for (int i = 0; i < timeKeys.Length; i++)
                    {
                        depthValues[i] = times[timeKeys[i]];
                    }
                    // An empty selection turns depth mapping off entirely. Frames then keep
                    // counter depths, and progress is shown by file position instead.
                    if (timeKeys.Length == 0)
                    {
                        timeKeys = null;
                        depthValues = null;
                    }
                }

                string fileToOpen = hrzFileInfo.FullFileName;
                // For structure version 0, start and stop times with a year before 2000 are taken
                // as unset and replaced by the planned times. The post-sync time is replaced only
                // when no sync error was recorded.
                if (hrzFileInfo.Header.StructVer == 0)
                {
                    if (hrzFileInfo.Header.RTC_time_started.Year < 2000)
                        hrzFileInfo.Header.RTC_time_started = hrzFileInfo.Header.RTC_time_to_start;

                    if (hrzFileInfo.Header.RTC_time_stopped.Year < 2000)
                        hrzFileInfo.Header.RTC_time_stopped = hrzFileInfo.Header.RTC_time_to_stop;

                    if (!hrzFileInfo.Header.SyncError)
                    {
                        if (hrzFileInfo.Header.RTC_time_postsync.Year < 2000)
                            hrzFileInfo.Header.RTC_time_postsync = hrzFileInfo.Header.SyncDateTimeAfter;
                    }

                    // Repacks the file into a temporary copy. From each 1056-byte chunk, only the
                    // first 1024 bytes are written and the trailing 32 are dropped. A final chunk
                    // shorter than 1056 bytes is not copied.
                    fileToOpen = System.IO.Path.GetTempFileName();
                    using (System.IO.FileStream fsNew = System.IO.File.Open(fileToOpen, System.IO.FileMode.Create))
                    {
                        using (System.IO.FileStream fsOld = System.IO.File.Open(hrzFileInfo.FullFileName, System.IO.FileMode.Open))
                        {
                            var blockBuf = new byte[1024 + 32];
                            while (fsOld.Position <= fsOld.Length - (1024 + 32))
                            {
                                fsOld.Read(blockBuf, 0, (1024 + 32));
                                fsNew.Write(blockBuf, 0, 1024);
                            }
                        }
                    }
                }

                var timeProcessed = 0U;
                var interfcount = 0;

                using (System.IO.FileStream fs = new System.IO.FileStream(fileToOpen, FileMode.Open, FileAccess.Read))
                {

                    DateTime intTime = hrzFileInfo.Start;
                    if (timeInterval != null)
                    {
                        intTime = timeInterval.Begin_Time;
                    }

                    // The output name is built from the settings name, the first serial number,
                    // the interval start date and " - ". Depth range and direction are appended
                    // when an interval is given, and the condition is appended when it is
                    // non-empty.
                    string outFileName = hrzFileInfo.Settings.Name + " SN" + (hrzFileInfo.Header.PribSN1).ToString() + " " + StringExtentions.GetDateString(intTime, true) + " - ";
                    if (timeInterval != null)
                    {
                        outFileName += " D=" + timeInterval.DepthDiap + " L=" + timeInterval.Direction;
                    }
                    if (condition.Length > 0)
                    {
                        outFileName += " З=" + (condition) + " ";
                    }
                    var IntervalsPath = RegPaths.IntervalsPath;
                    System.IO.Directory.CreateDirectory(IntervalsPath);

                    string pathInterval = IntervalsPath + @"\" + outFileName + ".INTERVAL";

                    // The read size is the configured block size, or the AR150 size for those
                    // devices. A header block size of 128 or less overrides both.
                    int newBlockSize = hrzFileInfo.Settings.FileBlockSize;
                    if (hrzFileInfo.Header.IsAR150)
                        newBlockSize = hrzFileInfo.Settings.FileBlockSizeAR150;

                    if (hrzFileInfo.Header.BlockSize <= 128)
                    {
                        newBlockSize = hrzFileInfo.Header.BlockSize;
                    }

                    System.IO.BinaryReader br = new System.IO.BinaryReader(fs);

                    // A start time with a year before 2000 is taken as unset, and the planned
                    // start time from the header is used as the base of the running clock.
                    var startTimeOffs = hrzFileInfo.Start;
                    if (startTimeOffs.Year < 2000)
                    {
                        startTimeOffs = hrzFileInfo.Header.RTC_time_to_start;
                    }

                    double timeOffsetSec = 0;

                    // Skips the 1024-byte header. AR150 files are positioned past a further 1024
                    // bytes.
                    fs.Seek(1024, SeekOrigin.Begin);
                    if (hrzFileInfo.Header.IsAR150)
                        fs.Seek(1024, SeekOrigin.Current);

                    int curDepth = 0;

                    List<double> speeds = new List<double>();

                    int previousDepth = -1;
                    byte fcounter = 0;
                    double maxTideTimeSec = 0;

                    StringBuilder log = new StringBuilder();

                    int counter = 0, interfcount1 = 0;

                    // Factor for the linear clock correction applied to each frame's time, counted
                    // from the header's sync time.
                    double xyz = hrzFileInfo.Header.GetSyncKoefForSec();

                    // Reads one frame per pass. Cancelling the progress dialog throws, which still
                    // runs the finally cleanup.
                    while (fs.Position < fs.Length)
                    {
                        counter++;
                        var buf = br.ReadBytes(newBlockSize);
                        if (Progress.Canceling)
                            throw new Exception("Отменено пользователем");

                        // The frame buffer is at least the configured block size, so the parser
                        // gets a buffer that size even when the read block is smaller or the final
                        // read is short. The unused bytes stay zero.
                        var bufLength = hrzFileInfo.Settings.FileBlockSize;
                        if (newBlockSize > bufLength)
                            bufLength = newBlockSize;

                        var frameBuf = new byte[bufLength];
                        buf.CopyTo(frameBuf, 0);

                        // The running clock is the base time plus the accumulated offset, which
                        // grows by one step per frame.
                        var currTime = startTimeOffs.AddSeconds(timeOffsetSec);

                        if (true)
                        {
                            var TimeBef = new HrzFrameTime(buf);
                            int startCount = 0;
                            // A frame time stamp is trusted only if it is valid and within one day
                            // of the running clock. Otherwise the frame is logged as an event and
                            // its time is not used.
                            if (TimeBef.Valid && Math.Abs((TimeBef.Time - currTime).TotalDays) < 1)
                            {
                                double deltaSec = (TimeBef.Time - currTime).TotalSeconds;
                                // A counter lower than the last accepted one marks a restart. The
                                // next 10 frames with a trusted time stamp then snap the running
                                // clock directly to their time stamps.
                                if (TimeBef.Counter < timeProcessed)
                                {
                                    interfcount = 10;
                                    timeProcessed = TimeBef.Counter;
                                }
                                if (interfcount > 0)
                                {
                                    log.AppendLine("");
                                    currTime = TimeBef.Time;
                                    timeOffsetSec = (currTime - startTimeOffs).TotalSeconds;
                                    interfcount--;
                                    startCount = 2;
                                }
                                log.Append("# " + counter.ToString() + " " + TimeBef.Time.ToLongTimeString() + " счетчик= " + TimeBef.Counter.ToString());
                                log.AppendLine(" Время привязано. Смещение= " + deltaSec.ToString(@"m\:ss\.ffff"));

                                // A difference of more than 10 s also snaps the running clock to
                                // the frame time.
                                if (Math.Abs(deltaSec) > 10)
                                {
                                    currTime = TimeBef.Time;
                                    timeOffsetSec = (currTime - startTimeOffs).TotalSeconds;
                                    log.AppendLine("Время привязано.");
                                    startCount = 8;
                                }

                                // After a snap, the frame is skipped. The offset is not advanced
                                // by a step here, because it was just set from the frame time.
                                if (startCount > 0)
                                {
                                    startCount--;
                                    continue;
                                }
                                double QWE = deltaSec > 0 ? 1 : -1;
                                // Small drift is corrected gradually. Beyond 1 s of difference,
                                // the offset moves by a fifth of a step toward the frame time. For
                                // example, with a 0.5 s step and +3 s of difference, it gains an
                                // extra 0.1 s.
                                if (Math.Abs(deltaSec) > 1)
                                {
                                    timeOffsetSec += QWE * (QQl / 5);
                                }

                                // Tracks the largest absolute difference for the summary at the
                                // end of the log.
                                if (Math.Abs(deltaSec) > maxTideTimeSec)
                                {
                                    maxTideTimeSec = Math.Abs(deltaSec);
                                }

                                interfcount1++;
                                timeProcessed = TimeBef.Counter;
                            }
                            else
                            {
                                log.Append("Событие. Время녱збиваем녱 " + TimeBef.Time.ToLongTimeString());
                            }
                        }

                        timeOffsetSec += QQl;

                        double tmp = (currTime - hrzFileInfo.Header.SyncDateTime).TotalSeconds;

                        // Applies the linear clock correction. For example, with a factor of
                        // 0.0001 and 3600 s since sync, the time moves by 0.36 s.
                        DateTime dtAjust = currTime.AddSeconds(xyz * tmp);

                        // Frames outside the requested time window are dropped. Frames up to 3 s
                        // before the file start are still accepted.
                        if (timeInterval == null || (dtAjust >= timeInterval.Begin_Time && dtAjust <= timeInterval.End_Time))
                        {
                            if (dtAjust.AddSeconds(3) >= hrzFileInfo.Start)
                            {

                                RegData rd = new RegData(new ushort[64], new ushort[64]);
                                rd.HasNewData = true;
                                rd.Time = dtAjust;
                                // Without a depth table, depth is a counter of saved frames times
                                // 10 cm. The counter grows only when a frame is queued.
                                rd.DepthCM = curDepth * 10;
                                hrzFileInfo.Settings.MakeRegData(rd, frameBuf, (float)QQl, fcounter++);

                                {
                                    var info = new HorizInfoFrame(rd);
                                    info.Ai = hrzFileInfo.Header.AI;
                                    info.Aubat = hrzFileInfo.Header.AUBat;
                                    info.Ausurf = hrzFileInfo.Header.AUSurf;
                                    info.NoClb = hrzFileInfo.Header.NoClb;
                                }

                                bool cancelSave = false;
                                if (timeKeys != null && depthValues != null)
                                {
                                    // Depth lookup uses OLE Automation dates, the same number
                                    // format as the table keys.
                                    var X = rd.Time.ToOADate();

                                    var index = timeKeys.Length - 1;
                                    // Finds the last key not greater than X. When no later key
                                    // exists, the last key is used.
                                    for (int i = 1; i < timeKeys.Length; i++)
                                    {
                                        if (timeKeys[i] > X)
                                        {
                                            index = i - 1;
                                            break;
                                        }
                                    }
                                    var depth = depthValues[index];
                                    // Interpolates linearly between the chosen key and the next
                                    // one. For example, with keys 10, 20 and 30 and X = 25, index
                                    // 1 is chosen and depth is Y1 + 5·(Y2 − Y1)/10. When index is
                                    // the last key, that key's depth is used unchanged. Below the
                                    // first key, the first two keys extrapolate.
                                    if (index < timeKeys.Length - 1)
                                    {
                                        var nextIndex = index + 1;

                                        var X1 = timeKeys[index];
                                        var X2 = timeKeys[nextIndex];

                                        var Y1 = depthValues[index];
                                        var Y2 = depthValues[nextIndex];

                                        depth = Y1 + (X - X1) * (Y2 - Y1) / (X2 - X1);
                                    }

                                    // Converts metres to centimetres after removing the assembly
                                    // shift. For example, 1234.56 m with a 2.5 m shift gives
                                    // 123206.
                                    rd.DepthCM = (int)((depth - (double)asmShift) * 100);

                                    // Speed in metres per hour, from the depth change over one
                                    // step. For example, 5 cm in 0.5 s gives 360. The -1 sentinel
                                    // keeps the first frame out of the average.
                                    double speed = Math.Abs(rd.DepthCM - previousDepth) / 100.0 / (QQl / 3600.0);
                                    if (previousDepth != -1)
                                    {
                                        speeds.Add(speed);
                                    }
                                    while (speeds.Count > 20) speeds.RemoveAt(0);

                                    // The reported speed is the mean of at most the 20 most recent
                                    // values.
                                    previousDepth = rd.DepthCM;

                                    if (speeds.Count > 0)
                                    {
                                        rd.Speed = speeds.Average();
                                    }

                                    Progress.SetValue(index, timeKeys.Length);

                                }
                                else
                                {
                                    Progress.SetValue(fs.Position, fs.Length);
                                }


                                bool dataCorrect = true;

                                // The processor gets the serial numbers before each frame, and its
                                // FrameReady result decides whether the frame counts as correct.
                                if (hrzFileInfo.Settings.CurrentProcessor != null)
                                {
                                    hrzFileInfo.Settings.CurrentProcessor.SetSN(hrzFileInfo.Header.PribSN1, hrzFileInfo.Header.PribSN2);
                                    dataCorrect = hrzFileInfo.Settings.CurrentProcessor.FrameReady(rd);
                                }

                                // Because && binds tighter than ||, a non-zero value at index 8 of
                                // the first data array saves the frame regardless of correctness
                                // or condition.
                                if (cancelSave == false && dataCorrect != false && (hrzFileInfo.Settings.CurrentProcessor == null || hrzFileInfo.Settings.CurrentProcessor.ConditionTrue(rd, condition)) || rd.DataA[8] != 0)
                                {
                                    // Advancing the counter here gives the next saved frame, not
                                    // the next read frame, a pseudo-depth 10 cm further.
                                    curDepth++;
                                    RegistredData rdReg = new RegistredData(rd, cfg, plt);
                                    HorizInfoFrame.SetRegChannels(rdReg, rd);
                                    int numReadW = 1;
                                    // Each spectrum receives the running value returned by the
                                    // previous one, starting at 1, so the order of the spectra
                                    // matters.
                                    foreach (Spectr spectr in plt.Spectrs)
                                    {
                                        numReadW = spectr.SeWindowsSumChannels(rdReg, numReadW);
                                    }

                                    if (hrzFileInfo.Settings.CurrentProcessor != null)
                                    {
                                        hrzFileInfo.Settings.CurrentProcessor.ChannelsCalculated(rdReg, rd);
                                    }

                                    tuQueue.AddData(rd, rdReg);

                                    // Station data is collected only when a depth table is in use
                                    // and station files are requested.
                                    if (timeKeys != null && depthValues != null && MakeStationFile)
                                    {
                                        stationSaver.AddData(rdReg);
                                    }
                                }
                            }
                        }
                    }

                    log.AppendLine("Максимальное опережение по времени, сек= " + maxTideTimeSec.ToString());
                    log.AppendLine("Пройдено блоков= " + counter.ToString());
                    log.AppendLine("Внешних интервалов= " + interfcount1.ToString());
                    log.AppendLine("Шаг дискретизации (сек)= " + QQl.ToString());
                    log.AppendLine("Множитель на секунду " + xyz.ToString());

                    // The summary log is written in code page 1251. Its name is appended directly
                    // to the backup path string.
                    System.IO.File.WriteAllText(RegPaths.BackUpPath + "# " + StringExtentions.GetDateString(true) + @" Интервал - " + outFileName + ".log.txt", log.ToString(), Encoding.GetEncoding(1251));

                    var session = tuQueue.Session;

                    // The depth range of the interval comes from the minimum and maximum index
                    // recorded by the queue session.
                    var interval = new Brideno.Registration.IntervalInfo(plt, new Brideno.Registration.DepthDiapason(session.MinIndex, session.MaxIndex), session, CreateWellInfo(hrzFileInfo.Header));
                    interval.DeviceName = plt.Name;
                    interval.RegistratorInfo.Add(new LasInfo("Версия ПО", "1.0"));
                    interval.RegistratorInfo.Add(new LasInfo("Регистратор", hrzFileInfo.Header.RegSN.ToString()));
                    // Any module lengths from the layout are replaced by a single module with the
                    // settings name and device length.
                    interval.DeviceLengthes.Modules.Clear();
                    interval.DeviceLengthes.Modules.Add(new Brideno.Registration.DeviceLength(hrzFileInfo.Settings.Name, hrzFileInfo.Settings.DeviceLengthM));
                    interval.Well.Description = condition;
                    if (interval.AdditionalGDTInfo == null)
                    {
                        interval.AdditionalGDTInfo = new System.Collections.Generic.List<LasInfo>();
                    }

                    var variblePribors = plt.GetVariblePribors();
                    if (!string.IsNullOrEmpty(hrzFileInfo.Settings.Mnemonic) && variblePribors.Length > 0)
                    {
                        interval.SetMnemonic(variblePribors[0], hrzFileInfo.Settings.Mnemonic);
                    }
                    // A condition of the form name=value is also stored as an extra LAS entry. For
                    // example, "X=1" gives ("X", "1"); text with no '=' or with two '=' is not
                    // added.
                    var conditionParts = condition.Split('=');
                    if (conditionParts.Length == 2)
                    {
                        interval.AdditionalGDTInfo.Add(new LasInfo(conditionParts[0], conditionParts[1]));
                    }

                    // The LAS file is written only when the flag is set and the target directory
                    // already exists. Only then is ResultLasFile updated; otherwise it keeps its
                    // previous value.
                    if (SaveLasGDT && System.IO.Directory.Exists(LasGdtPath))
                    {
                        string fileLAS = System.IO.Path.Combine(LasGdtPath, outFileName + ".LAS");
                        tuQueue.Session.SaveCurvesToLAS(interval.Diapason, interval.Planshet.LasCurves.ToArray(), fileLAS, false, interval, interval.Planshet.LasWritingParams);
                        ResultLasFile = fileLAS;
                    }
                    if (!DoNotSaveInterval)
                    {
                        Brideno.Registration.RecordInterval.WriteInterval(session, interval, pathInterval, true, true);
                    }

                    if (timeKeys != null && depthValues != null && MakeStationFile)
                    {

                        string stationPath = IntervalsPath + @"\" + outFileName + ".STATION";
                        stationSaver.Save(stationPath, interval);
                    }
                }
            }
            finally
            {
                // The progress dialog is closed only if this call reported showing it.
                if (progress)
                {
                    Progress.Close();

                }

                tuQueue.Close();
                // The queue is closed before its backing temporary file is deleted.
                if (System.IO.File.Exists(tempQueue))
                {
                    System.IO.File.Delete(tempQueue);
                }
            }
        }
    }
}
