/*
 * Plays back Horiz recording data into a main panel, reading either a file on disk or a part of a
 * file through the current registrator. The constructor binds the panel to the file's planshet,
 * starts a temporary record session, loads calibrations and then calls UpdateData. UpdateData
 * fetches raw blocks at the position given by Percent through GetData and turns each one into
 * RegData, RegistredData and a OneStepRecord. In file mode it adds the records to the session, and
 * it then draws the last record into the table and, if set, the acoustic viewer. UpdateLabels
 * turns Percent into the percent text and the matching timestamp.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Brideno;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Brideno.Registration;
using Brideno.Registrators.Horiz;

namespace BrineNor.Horiz
{
    public class HrzDataViewerWindowModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public IMainReg3Panel MainPanel { get; set; }

        public Boolean FileMode { get; set; } = true;

        public String TimeStr { get; set; }

        public String PercentStr { get; set; }

        public HrzFileInfo HrzFileInfo { get; set; }

        /// <summary>
        /// Список данных воспроизведения
        /// </summary>
        RecSession DataSession = new RecSession(10);

        /// <summary>
        /// Вьювер акустики
        /// </summary>
        IAcousticViewWindow AcousticViewForm;

        /// <summary>
        /// Процент проигранного времени
        /// </summary>
        public Decimal Percent { get; set; } = 0;

        /// <summary>
        /// The unit converter and planshet are put on the panel before the first Render. The
        /// session is started on a new temporary file and attached before Render as well. In file
        /// mode every curve's RecordPoint is reset to 0, and calibrations are loaded before the
        /// first UpdateData runs.
        /// </summary>
        public HrzDataViewerWindowModel(HrzFileInfo info, Boolean fileMode, IMainReg3Panel panel)
        {
            HrzFileInfo = info;
            FileMode = fileMode;

            MainPanel = panel;
            MainPanel.UnitConvert = new UnitConvert(Reg3Config.Instance.Scale, Reg3Config.Instance.ResolutionScaled);
            MainPanel.Planshet = info.Planshet;
            DataSession.Start(Path.GetTempFileName(), false);
            MainPanel.RecordSession = DataSession;            
            MainPanel.Render();
            if (fileMode)
                foreach (Curve curve in MainPanel.Planshet.Curves)
                    curve.RecordPoint = 0;

            HrzReaderUniversal.LoadCalibrations(info, info.Planshet);

            UpdateData();
        }

        /// <summary>
        /// Maps Percent linearly onto the file's duration. With Duration 7200 s and Percent 25,
        /// totalS is 7200 / 100 * 25 = 1800, so TimeStr is Start plus 30 minutes and PercentStr is
        /// "25.00 %". Both are plain auto-properties, so their notifications are raised here by
        /// hand.
        /// </summary>
        public void UpdateLabels()
        {
            PercentStr = Percent.ToString("0.00") + " %";
            OnPropertyChanged(nameof(PercentStr));
            double totalS = HrzFileInfo.Duration.TotalSeconds / 100*(double)Percent;
            TimeStr = HrzFileInfo.Start.AddSeconds(totalS).ToString();
            OnPropertyChanged(nameof(TimeStr));
        }

        /// <summary>
        /// Kept across UpdateData calls and incremented once per block; being a byte, it wraps from
        /// 255 to 0.
        /// </summary>
        byte byteCounter = 0;

        public void UpdateData()
        {
            // In file mode the session holds only the current window of records, so it is emptied
            // before each reload. In live mode nothing is added to it.
            if (FileMode)
                DataSession.Clear();

            UpdateLabels();

            PriborConfig conf = new PriborConfig();
            conf.Name = HrzFileInfo.Settings.Name;
            conf.Chanels = HrzFileInfo.Planshet.Channels;

            // ====== данные из пишущего комплекса ======
            PriborConfig realCFg = PriborConfig.FromFile(Path.Combine(RegPaths.CfgPath, HrzFileInfo.Planshet.PriborName + ".pcfg"));
            // Macro functions come from the instrument's .pcfg file when it loads; otherwise conf
            // keeps only the name and channels taken from the recording.
            if (realCFg != null)
                conf.MacroFunctions = realCFg.MacroFunctions;

            // A recorded step under 1 ms is replaced by RegFreq / 1000; for example, RegFreq 100
            // gives 0.1.
            var timeStep = HrzFileInfo.RealTimeStepS;
            if (timeStep < 0.001)
                timeStep = HrzFileInfo.Header.RegFreq / 1000d;

            var datas = GetData(Percent);

            OneStepRecord oneStep = null;
            int recCounter = 0;

            foreach (byte[] rdata in datas)
            {                
                // GetData can return blocks shorter than FileBlockSize when the header's block
                // size is 128 or less. Each block is therefore copied into a zeroed buffer of full
                // size before decoding.
                byte[] data = new byte[HrzFileInfo.Settings.FileBlockSize];
                rdata.CopyTo(data, 0);
                RegData regData = new RegData(new ushort[64], new ushort[64]);
                regData.HasNewData = true;
                HrzFileInfo.Settings.MakeRegData(regData, data, (float)timeStep, HrzFileInfo.Header.RegFreq, byteCounter++);

                // кадр 29
                HorizInfoFrame infoFrame = new HorizInfoFrame(regData);
                infoFrame.Ai = HrzFileInfo.Header.AI;
                infoFrame.Aubat = HrzFileInfo.Header.AUBat;
                infoFrame.Ausurf = HrzFileInfo.Header.AUSurf;
                infoFrame.NoClb = HrzFileInfo.Header.NoClb;

                RegistredData regData2 = new RegistredData(regData, conf, HrzFileInfo.Planshet);

                HorizInfoFrame.SetRegChannels(regData2, regData);

                HrzFileInfo.Settings.CurrentProcessor?.SetSN(HrzFileInfo.Header.PribSN1, HrzFileInfo.Header.PribSN2);
                HrzFileInfo.Settings.CurrentProcessor?.ChannelsCalculated(regData2, regData);                

                // The record index is recCounter * 10. recCounter advances only when the processor
                // reports a finished frame, so consecutive blocks of one frame share an index.
                // Without a processor, each block counts as its own frame.
                OneStepRecord step = new OneStepRecord(recCounter * 10);
                step.AddData(regData2);
                step.CalculateChanels(conf, HrzFileInfo.Planshet);
                step.CalculateCurves(HrzFileInfo.Planshet);

                Boolean frameReady = true;

                if (HrzFileInfo.Settings.CurrentProcessor != null)
                    frameReady = HrzFileInfo.Settings.CurrentProcessor.FrameReady(regData);

                if (FileMode)
                    DataSession.AddRecord(step);

                if (frameReady)
                    recCounter++;

                oneStep = step;
            }

            // After reloading, the panel is moved back to depth position 0 and redrawn.
            if (FileMode)
            {
                var d = new DepthDiapason(DataSession.MinIndex, DataSession.MaxIndex);
                MainPanel.DepthPosition = 0;
                MainPanel.Render();                
            }

            // Only the last decoded step is drawn into the table and wave view; if no block was
            // read, they are left as they were.
            if (oneStep != null)
            {
                MainPanel.RenderTablePane();
                MainPanel.DrawDataToTable(oneStep);

                if (AcousticViewForm != null)
                    AcousticViewForm.DrawWaves(oneStep);
            }
        }

        

        /// <summary>
        /// Returns up to dataNum raw blocks, starting at percent of the data area that follows the
        /// 1024-byte header. File mode reads up to 1000 blocks from disk, opening the file with
        /// write sharing. Live mode reads up to 30 blocks, or the largest ZondCount when acoustics
        /// are configured, through a HorizRegistrator. Trailing partial blocks are skipped, so the
        /// list can be short, and it is empty when the registrator is of another type.
        /// </summary>
        private List<byte[]> GetData(Decimal percent)
        {            
            int dataNum = 30;


            if (FileMode)
                dataNum = 1000;
            else if (HrzFileInfo.Settings.HasAcoustics && HrzFileInfo.Settings.ReceiveInfoCollection.Count > 0)
                dataNum = HrzFileInfo.Settings.ReceiveInfoCollection.Max(c => c.ZondCount);
                
            var result = new List<byte[]>();
            
            int size = HrzFileInfo.Settings.FileBlockSize;
            if (HrzFileInfo.Header.BlockSize <= 128)
                size = HrzFileInfo.Header.BlockSize;

            // Example: Size 13824 with block size 128 gives (13824 - 1024) / 128 = 100 packets.
            // Percent 25 then gives a start offset of 25 * 128 + 1024 = 4224.
            Int32 filePackets = (Int32)(HrzFileInfo.Size - 1024) / size;
            int streemStart = (int)((percent * filePackets) / 100) * size + 1024;

            if (FileMode)
            {
                using (FileStream fs = File.Open(HrzFileInfo.FullFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
                {
                    fs.Position = streemStart;
                    for (int i = 0; i < dataNum; i++)
                    {
                        if (fs.Length - fs.Position >= size)
                        {
                            var data = new byte[size];
                            fs.Read(data, 0, size);
                            result.Add(data);
                        }
                    }
                }
            }
            else
            {
                if (Registrator.Current is HorizRegistrator registrator)
                {
                    // The offset and length are converted to 1024-byte units by integer division.
                    // Offset 4224 gives sec 4, and 30 blocks of 128 bytes give secl = (int)(3.75 +
                    // 1) = 4.
                    int sec = streemStart / 1024;
                    int secl = (int)(dataNum * (decimal)size / 1024 + 1);
                    var memStream = new MemoryStream(registrator.ReadFilePart(sec, secl, HrzFileInfo));
                    memStream.Position = 0;
                    var reader = new BinaryReader(memStream);
                    for (int i = 0; i < dataNum; i++)
                        if (memStream.Length - memStream.Position >= size)
                            result.Add(reader.ReadBytes(size));
                }                
            }
            return result;
        }

    }
}
