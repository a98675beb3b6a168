/*
 * Converts register packets from a downhole tool into spectra, status readouts, peak-resolution
 * figures and window-sum ratios, and turns edits in the settings grid into text commands for the
 * tool. DataReceived is the entry point for each packet: it stores the register block, refreshes
 * every data source from it, recomputes resolution and ratios, appends a record to the open file
 * and redraws the control. The status properties decode fields of that shared register block,
 * while the setting properties keep local copies and queue commands through the On* handlers.
 * Those handlers keep at most one pending command per prefix group in a list. GetCmds drains that
 * list in first-in, first-out order. The datas, specs, colors, symbols and names arrays are
 * parallel: index i of each describes the same curve.
 */
using Brideno;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using ZedGraph;
using static Spectr.Base.GlobalMath;

namespace ZendaRo.CO73
{
    public class CO73ToolProp
    {
        /// <summary>
        /// Latest register block. The constructor fills it and DataReceived replaces it with each
        /// packet. Every status getter indexes it directly, and RecordLine reads entries 33 to 96
        /// of it.
        /// </summary>
        private ushort[] RegB;

        /// <summary>
        /// Open record file, or null when not recording. RecordLine skips writing while this is
        /// null.
        /// </summary>
        private BinaryWriter bw;

        /// <summary>
        /// Plot curves built in the constructor; specs[i] wraps datas[i].
        /// </summary>
        public Spec[] specs;

        /// <summary>
        /// Lazily created by GetControl. RefreshControl and RxCounter do nothing while it is null
        /// or disposed.
        /// </summary>
        private ToolPropControl myControl;

        //данные
        public void DataReceived(RegData raw)
        {
            // RegB must be assigned before the sources refresh and before RecordLine, because both
            // read the new block.
            RegB = raw.DataB;

            // Each source takes its slice of the block according to the current pack size. The
            // later steps in this method read the refreshed values, so this loop must run first.
            foreach (RawDataSource ds in this.datas)
                ds.Refresh(RegB, this.PackSize);

            // Runs after the refresh so that the averaged sources already include this packet.
            RecalcRes();
            CalcRatios();

            // Writes only when StartRecord has opened a file.
            RecordLine(raw);

            RefreshControl();
        }

        /// <summary>
        /// Updates Res0 and Res1 from the first averaged energy spectra in Work mode (datas[14] and
        /// [19]) and from the third ones in any mode other than Test and Work (datas[16] and [21]).
        /// Test mode resets both to empty results.
        /// </summary>
        public void RecalcRes()
        {
            // The calibration factor is ResBaseChanel divided by 10 and the offset b is 0. With
            // the default ResBaseChanel of 100, a is 10.
            double a = (double)this.ResBaseChanel / 10;
            double b = 0;
            if (this.Mode == WorkMode.Test)
            {
                // A single new ResData is assigned to both fields at once.
                res0 = (res1 = new ResData());
            }
            else if (Mode == WorkMode.Work)
            {
                // 0.2 makes the peak search window span ±20% of the base channel. With chnl 100,
                // the search covers channels 80 to 120.
                this.res0 = GetResolution(datas[14], ResBaseChanel, a, b,  0.2);
                this.res1 = GetResolution(datas[19], ResBaseChanel, a, b,  0.2);

            }
            else
            {
                this.res0 = GetResolution(datas[16], ResBaseChanel, a, b,  0.2);
                this.res1 = GetResolution(datas[21], ResBaseChanel, a, b,  0.2);
            }
        }

        /// <summary>
        /// Finds the highest channel near chnl, then the valleys on each side of it. Each valley
        /// gives a level halfway between the peak and that valley, and the method locates where the
        /// spectrum crosses each level. Resolution is the width between the two crossings as a
        /// percentage of the peak position. Because a is rescaled by chnl / maxIdx and b is 0, the
        /// calibration cancels out: Resolution equals width / maxIdx × 100. A peak at channel 100
        /// with a width of 8 channels gives 8.
        /// </summary>
        private ResData GetResolution(RawDataSource data, double chnl, double a, double b, double maxRes)
        {
            // Half-width of the search window. Example: chnl 100 with maxRes 0.2 gives delta 20.
            double delta = chnl * maxRes;
            // Moves the centre down so the window's upper end lands on data.Count. Example: with
            // Count 100, chnl 90 and delta 18, the centre moves to 82.
            if (chnl + delta >= data.Count)
            {
                chnl -= (chnl + delta - data.Count);
            }
            if (chnl - delta < 0.0)
            {
                chnl -= (chnl + delta);
            }
            ResData result = default(ResData);
            // The window bounds are clamped to 0 and Count − 1 before the scan, so the indexing
            // stays inside the source.
            int windowStart = (int)((chnl > delta) ? (chnl - delta) : 0.0);
            int windowEnd = (int)((chnl + delta < data.Count) ? (chnl + delta) : (data.Count - 1.0));
            int maxIdx = windowStart;
            // On ties, the first maximum wins, because only a strictly greater value moves maxIdx.
            double maxY = data[windowStart];
            for (int i = windowStart + 1; i <= windowEnd; i++)
            {
                if (data[i] > maxY)
                {
                    maxY = data[i];
                    maxIdx = i;
                }
            }
            // After this rescale, a × PeakPos (the mu below) equals the original a times the
            // adjusted chnl.
            a *= chnl;
            a /= maxIdx;
            // When the maximum sits on an edge of the window, no interior peak was found. The
            // result is filled with placeholder 1.0 values and Resolution is set to 100.
            if (maxIdx == windowStart || maxIdx == windowEnd)
            {
                result.RAmp = (result.LAmp = (result.PeakAmp = 1.0));
                result.RPos = (result.LPos = (result.PeakPos = 1.0));
                result.Resolution = 100.0;
            }
            else
            {
                // The valley and crossing searches use a narrower window of ±20 channels around
                // the peak, clamped to the data. Example: with the peak at 15, the window runs
                // from 0 to 35.
                windowStart = ((maxIdx > 20) ? (maxIdx - 20) : 0);
                windowEnd = ((maxIdx + 20 < data.Count) ? (maxIdx + 20) : (data.Count - 1));
                result.PeakPos = maxIdx;
                result.PeakAmp = maxY;
                int leftPos = maxIdx;
                double leftY = maxY;
                // The scan starts two channels from the peak, skipping the adjacent channel, and
                // keeps the lowest value down to windowStart.
                for (int j = maxIdx - 2; j >= windowStart; j--)
                {
                    if (data[j] < leftY)
                    {
                        leftY = data[j];
                        leftPos = j;
                    }
                }
                result.LPos = leftPos;
                result.LAmp = leftY;
                int rightPos = maxIdx;
                double rightY = maxY;
                // The right valley is searched the same way, but windowEnd is excluded here, unlike in
                // the left scan.
                for (int k = maxIdx + 2; k < windowEnd; k++)
                {
                    if (data[k] < rightY)
                    {
                        rightY = data[k];
                        rightPos = k;
                    }
                }
                result.RPos = rightPos;
                result.RAmp = rightY;
                // Each level is the midpoint between the peak and its own valley, not half of the
                // peak height above zero. Example: peak 1000 with left valley 200 gives 600.
                double halfMaxL = (maxY + leftY) / 2.0;
                double halfMaxR = (maxY + rightY) / 2.0;
                result.y0 = halfMaxL;
                result.y1 = halfMaxR;
                // The window edges act as the "not found" markers for the crossing scans below.
                leftPos = windowStart;
                rightPos = windowEnd;
                // Walks outward from the peak until a channel is below the level and its right
                // neighbour is above it. Values exactly equal to the level do not count as a
                // crossing.
                for (int l = maxIdx - 1; l >= windowStart; l--)
                {
                    if (data[l] < halfMaxL && data[l + 1] > halfMaxL)
                    {
                        leftPos = l;
                        break;
                    }
                }
                // This mirrors the left scan, going right from the peak. It stops before
                // windowEnd, so rightPos stays at windowEnd when no crossing is found.
                for (int m = maxIdx + 1; m < windowEnd; m++)
                {
                    if (data[m] < halfMaxR && data[m - 1] > halfMaxR)
                    {
                        rightPos = m;
                        break;
                    }
                }
                double width = 0.0;
                // If either crossing was not found, or the left one lies on windowStart itself,
                // the whole narrow window is taken as the width. That is at most 40 channels.
                if (leftPos == windowStart || rightPos == windowEnd)
                {
                    width = windowEnd - windowStart;
                    result.x0 = windowStart;
                    result.x1 = windowEnd;
                }
                else
                {
                    // Linear interpolation between the two channels that bracket the level gives
                    // fractional crossing positions. Example: data 500 then 700 at level 600 gives
                    // x0 = leftPos + 0.5.
                    result.x0 = leftPos + (halfMaxL - data[leftPos]) / (data[leftPos + 1] - data[leftPos]);
                    // The right crossing is interpolated between rightPos − 1 and rightPos.
                    // Example: data 700 then 500 at level 600 gives x1 = rightPos − 0.5.
                    result.x1 = rightPos - 1 + (halfMaxR - data[rightPos - 1]) / (data[rightPos] - data[rightPos - 1]);
                    width += result.x1;
                    width -= result.x0;
                }
                // mu is the calibrated peak position. deltaMu is the width on the same scale, so
                // their ratio does not depend on a.
                double mu = a * result.PeakPos + b;
                double deltaMu = width * a;
                result.Resolution = deltaMu / mu * 100.0;
            }
            return result;
        }

        /// <summary>
        /// Sums channels start..stop inclusive. Returns 0 when the range is reversed. The stop
        /// index is limited to the last channel of the source.
        /// </summary>
        private double CalcSum(int datas_idx, int start, int stop)
        {
            if (stop >= this.datas[datas_idx].Count) stop = this.datas[datas_idx].Count - 1;
            double result;
            if (start > stop)
            {
                result = 0.0;
            }
            else
            {
                double sum = 0.0;
                for (int i = start; i <= stop; i++)
                {
                    sum += this.datas[datas_idx][i];
                }
                result = sum;
            }
            return result;
        }

        /// <summary>
        /// Channel windows summed by CalcRatios, both bounds inclusive. The defaults are 170–207
        /// (38 channels) and 246–292 (47 channels).
        /// </summary>
        public int W1_st { get; set; } = 170;
        public int W1_stp { get; set; } = 207;
        public int W2_st { get; set; } = 246;
        public int W2_stp { get; set; } = 292;

        /// <summary>
        /// Sums both windows over datas[2] and datas[7], which are the second energy spectra of the
        /// near and far sides in the names table.
        /// </summary>
        private void CalcRatios()
        {
            this.W1_SUM_NEAR = this.CalcSum(2, this.W1_st, this.W1_stp);
            this.W1_SUM_FAR = this.CalcSum(7, this.W1_st, this.W1_stp);
            this.W2_SUM_NEAR = this.CalcSum(2, this.W2_st, this.W2_stp);
            this.W2_SUM_FAR = this.CalcSum(7, this.W2_st, this.W2_stp);
        }

        public double W1_SUM_NEAR { get; private set; } = 1.0;
        public double W2_SUM_NEAR { get; private set; } = 1.0;
        public double W1_SUM_FAR { get; private set; } = 1.0;
        public double W2_SUM_FAR { get; private set; } = 1.0;
        /// <summary>
        /// A W2 sum below 1 yields 0 instead of a ratio, which also covers a zero sum. Example: W1
        /// 300 and W2 150 give 2.
        /// </summary>
        public double R12_NEAR
        {
            get
            {
                return W2_SUM_NEAR < 1.0  ? 0 : W1_SUM_NEAR / W2_SUM_NEAR;
            }
        }
        public double R12_FAR
        {
            get
            {
                return W2_SUM_FAR < 1.0  ? 0 : W1_SUM_FAR / W2_SUM_FAR;
            }
        }

        #region Приемо-передача

        /// <summary>
        /// The defaults below are pushed into the command queue by the constructor, except accTime,
        /// which is queued as command 165.
        /// </summary>
        private TransmissSpeed toTool = TransmissSpeed.Kbod42;
        private TransmissSpeed fromTool = TransmissSpeed.Kbod42;
        private TransmissPack size = TransmissPack.Large;
        private ushort accTime = 5;
        private bool recording = false;
        private bool fileError = false;

        /// <summary>
        /// One-shot step requests for the tool setting, raised by the ToolUtSet setter. They are
        /// encoded as bits 16 and 32 of the flags word and cleared by GetRegsCmd once encoded.
        /// </summary>
        private bool gUtUp = false;
        private bool gUtDown = false;

        [DisplayName("Передача"),
        Description("От регистратора"),
        Category("2. Приемо-передача"), TypeConverter(typeof(MyEnumConverter))]
        public TransmissSpeed ToTool
        {
            get { return toTool; }
            set { toTool = value; OnTransmissChanged(); }
        }

        [DisplayName("Накопление"),
        Description("Время накопления"),
        Category("2. Приемо-передача")]
        public ushort AccTime
        {
            get { return accTime; }
            set { accTime = value; OnAccTimeChanged(); }
        }

        [DisplayName("Прием"),
        Description("От прибора"),
        Category("2. Приемо-передача"), TypeConverter(typeof(MyEnumConverter))]
        public TransmissSpeed FromTool
        {
            get { return fromTool; }
            set { fromTool = value; OnReceiveChanged(); }
        }

        [DisplayName("Пакет"),
        Description("Размер посылки данных"),
        Category("2. Приемо-передача"), TypeConverter(typeof(MyEnumConverter))]
        public TransmissPack PackSize
        {
            get { return size; }
            set { size = value; OnPackChanged(); }
        }

        [DisplayName("Статус"),
        Description("Состояние приемо-передачи"),
        Category(".. Статус"), TypeConverter(typeof(MyEnumConverter))]
        public TransmissStatus Status
        {
            get
            {
                // RegB[28] carries the transfer status code. A null block (a packet with null
                // DataB) and any unlisted code both read as NoAnswer.
                if (RegB == null) return TransmissStatus.NoAnswer;
                switch (RegB[28])
                {
                    case 0: return TransmissStatus.OK;
                    case 2: return TransmissStatus.NotFull;
                    case 3: return TransmissStatus.WrongCRC;
                    default: return TransmissStatus.NoAnswer;
                }
            }
        }

        public bool IsRecording
        {
            get { return recording; }
        }

        public bool IsFileError
        {
            get { return fileError; }
        }

        /// <summary>
        /// Opens a new record file in a folder next to the executable, creating the folder if
        /// needed. The name is built from the current local day, month, year, hour and minute. A
        /// second start within the same minute reuses the same name, and File.Create overwrites
        /// that file.
        /// </summary>
        public void StartRecord()
        {
            DateTime now = DateTime.Now;
            string fileName = @"\co73[" + now.Day.ToString("D2") + "."
                + now.Month.ToString("D2") + "." + now.Year.ToString("D4") + " " +
                now.Hour.ToString("D2") + "ч" + now.Minute.ToString("D2") + "м].dat";
            string dir = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + "\\Melterel41";
            if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
            // From here on, each DataReceived appends a record until StopRecord runs.
            bw = new BinaryWriter(
                File.Create(dir + fileName));
            recording = true;
        }

        /// <summary>
        /// Must follow StartRecord, since bw is dereferenced without a null check.
        /// </summary>
        public void StopRecord()
        {
            bw.Close();
            bw = null;
            recording = false;
        }

        /// <summary>
        /// Writes one fixed-layout record. The header holds the rounded speed as an int, the depth,
        /// and registers 33 through 96, and it is zero-padded to 512 16-bit words. It is followed
        /// by 11 blocks, one for each of datas[0]–datas[10], each padded to 512 values.
        /// </summary>
        public void RecordLine(RegData raw)
        {
            if (bw == null) return;
            // The header's byte count is measured from this position, so the padding does not
            // depend on the type DepthCM is written as.
            long position0 = bw.BaseStream.Position;

            bw.Write((int)raw.RoundedSpeed);
            bw.Write(raw.DepthCM);

            for (int i = 0; i < 64; i++)
                bw.Write(RegB[i + 33]);

            // Bytes are halved to get 16-bit words already written. Padding then continues up to
            // word 511.
            long needed = (bw.BaseStream.Position - position0) / 2;
            for (int i = (int)needed; i < 512; i++)
                bw.Write((UInt16)0);

            // The averaged sources and the two sources after the ГК entry are not recorded. Values
            // are narrowed to Int16, so anything outside that range wraps.
            for (int i = 0; i < 11; i++)
            {
                RawDataSource spec = datas[i];
                int count = spec.Count;
                for (int j = 0; j < count; j++)
                    bw.Write((Int16)spec[j]);
                // A source longer than 512 gets no padding and is written in full, so that block
                // is longer than 512 values.
                for (int j = count; j < 512; j++)
                    bw.Write((UInt16)0);
            }
            bw.Flush();
        }

        #endregion

        #region Состояние ИК
            
        [DisplayName("Генератор"),
        Description("Состояние генератора"),
        Category(".. Статус"), TypeConverter(typeof(MyEnumConverter))]
        public GenerStatus GenStatus
        {
            get
            {
                if (RegB == null) return GenerStatus.Init;
                // RegB[56] packs two fields: the high byte is the generator state code and the low
                // byte is read by GenHV. Codes above 4 read as Init.
                long st = (RegB[56] >> 8) & 0xff;
                switch (st)
                {
                    case 0: return GenerStatus.Init;
                    case 1: return GenerStatus.Start;
                    case 2: return GenerStatus.Prep;
                    case 3: return GenerStatus.Ready;
                    case 4: return GenerStatus.Exp;
                    default: return GenerStatus.Init;
                }
            }
        }

        public bool ToolGenPower
        {
            get { return (RegB[55] & 2) != 0; }
        }

        [DisplayName("Высокое генер."),
        Description("Высокое напряжение генератора"),
        Category(".. Статус")]
        public float GenHV
        {
            get { return RegB[56] & 0xff; }
        }

        [DisplayName("Темп. генер."),
        Description("Температура генератора"),
        Category(".. Статус")]
        public float GenTemp
        {
            // The high byte of RegB[57] is scaled by 200/51 and shifted by −273. Example: 51 gives
            // 200 − 273 = −73, and 255 gives 727. The low byte is GenIp.
            get { return (float)(200.0 * ((RegB[57] >> 8) & 0xff) / 51.0 - 273.0); }
        }

        [DisplayName("Ток пенн. генер."),
        Description("Ток пеннинга генератора"),
        Category(".. Статус")]
        public float GenIp
        {
            get { return RegB[57] & 0xff; }
        }

        [DisplayName("Напр. генер."),
        Description("Напряжение питания генератора"),
        Category(".. Статус")]
        public float GenUsup
        {
            get { return (RegB[58] >> 8) & 0xff; }
        }

        [DisplayName("Ток трубки генер."),
        Description("Ток трубки генератора"),
        Category(".. Статус")]
        public float GenIt
        {
            get { return RegB[58] & 0xff; }
        }

        [DisplayName("Готовность генер."),
        Description("Готовность генератора"),
        Category(".. Статус")]
        public float GenReady
        {
            get { return (RegB[59] >> 8) & 0xff; }
        }

        [DisplayName("Минуты генер."),
        Description("Минуты наработки генератора"),
        Category(".. Статус")]
        public float GenMins
        {
            get { return RegB[59] & 0xff; }
        }

        [DisplayName("Часы генер."),
        Description("Часы наработки генератора"),
        Category(".. Статус")]
        public float GenHours
        {
            get { return RegB[60]; }
        }

        #endregion

        #region Состояние прибора

        public ToolConfigStatus ConfigStatus
        {
            get
            {
                // The low byte of RegB[61] is the configuration state, and the high byte is the
                // value exposed as ToolUtSet.
                UInt64 tmp = RegB[61] & 0xffUL;
                switch (tmp)
                {
                    case 0: return ToolConfigStatus.Default;
                    case 1: return ToolConfigStatus.Loaded;
                    case 2: return ToolConfigStatus.Saved;
                    case 3: return ToolConfigStatus.NeedRestart;
                    default: return ToolConfigStatus.Default;
                }
            }
        }

        /// <summary>
        /// Reading returns the tool's current value. Writing does not store the value: it compares
        /// it with the current value and queues one step up or one step down through the register
        /// command. Writing an equal value does nothing.
        /// </summary>
        public Byte ToolUtSet
        {
            get
            {
                return (Byte)((RegB[61] >> 8) & 0xff);
            }
            set
            {
                if (value > this.ToolUtSet)
                {
                    this.gUtDown = false;
                    this.gUtUp = true;
                    OnRegsChanged();
                }
                else if (value < this.ToolUtSet)
                {
                    this.gUtDown = true;
                    this.gUtUp = false;
                    OnRegsChanged();
                }
            }
        }

        [DisplayName("Частота"),
        Description("Частота генератора"),
        Category(".. Статус")]
        public float ToolFreq
        {
            // 1e6 divided by the cycle code the tool echoes. Code 2500 gives 400 and code 100
            // gives 10000. A zero register gives infinity, since the division is in float.
            get { return 1e6f / RegB[35]; }
        }

        [DisplayName("Вспышка"),
        Description("Частота генератора"),
        Category(".. Статус"), TypeConverter(typeof(UsConverter))]
        public int ToolPulseWidth
        {
            get { return RegB[36]; }
        }

        [DisplayName("Ширина"),
        Description("Начальная ширина канала"),
        Category(".. Статус"), TypeConverter(typeof(UsConverter))]
        public UInt16 ToolTimeInit
        {
            get { return RegB[37]; }
        }

        [DisplayName("Удвоение"),
        Description("Через сколько каналов удваивать"),
        Category(".. Статус")]
        public UInt16 ToolTimeTwice
        {
            get { return RegB[38]; }
        }

        [DisplayName("Ширина окна 0"),
        Description("Ширина канала"),
        Category(".. Статус"), TypeConverter(typeof(UsConverter))]
        public UInt16 ToolEnergyWin0
        {
            get { return RegB[39]; }
        }

        [DisplayName("Ширина окна 1"),
        Description("Ширина канала"),
        Category(".. Статус"), TypeConverter(typeof(UsConverter))]
        public UInt16 ToolEnergyWin1
        {
            get { return RegB[40]; }
        }

        [DisplayName("Ширина окна 2"),
        Description("Ширина канала"),
        Category(".. Статус"), TypeConverter(typeof(UsConverter))]
        public UInt16 ToolEnergyWin2
        {
            get { return RegB[41]; }
        }

        [DisplayName("Ширина окна 3"),
        Description("Ширина канала"),
        Category(".. Статус"), TypeConverter(typeof(UsConverter))]
        public UInt16 ToolEnergyWin3
        {
            get { return RegB[42]; }
        }

        [DisplayName("Ширина окна 4"),
        Description("Ширина канала"),
        Category(".. Статус"), TypeConverter(typeof(UsConverter))]
        public UInt16 ToolEnergyWin4
        {
            get { return RegB[43]; }
        }

        [DisplayName("Ширина окна 5"),
        Description("Ширина канала"),
        Category(".. Статус"), TypeConverter(typeof(UsConverter))]
        public UInt16 ToolEnergyWin5
        {
            get { return RegB[44]; }
        }

        [DisplayName("Ширина окна 6"),
        Description("Ширина канала"),
        Category(".. Статус"), TypeConverter(typeof(UsConverter))]
        public UInt16 ToolEnergyWin6
        {
            get { return RegB[45]; }
        }

        [DisplayName("Ширина окна 7"),
        Description("Ширина канала"),
        Category(".. Статус"), TypeConverter(typeof(UsConverter))]
        public UInt16 ToolEnergyWin7
        {
            get { return RegB[46]; }
        }

        [DisplayName("Квитанция"),
        Description("Принятая квитанция"),
        Category(".. Статус"), TypeConverter(typeof(Hex16Converter))]
        public UInt16 Command
        {
            get { return RegB == null ? (UInt16)0 : RegB[32]; }
        }

        [DisplayName("Номер"),
        Description("Уникальный номер пакета"),
        Category(".. Статус")]
        public UInt32 Counter
        {
            // Registers 33 and 34 form the high and low halves of a 32-bit counter. When RegB is
            // null, −1 is cast and reads as uint.MaxValue in the default unchecked context.
            get { return (UInt32)(RegB == null ? -1 : (RegB[33] << 16) | RegB[34]); }
        }

        private ResData res0 = new ResData();
        private ResData res1 = new ResData();
        /// <summary>
        /// Used by RecalcRes both as the centre of the peak search and, divided by 10, as the
        /// calibration factor.
        /// </summary>
        public int ResBaseChanel { get; set; } = 100;

        public ResData Res0 { get { return res0; } }
        public ResData Res1 { get { return res1; } }

        #endregion

        #region Режимы регистратора

        public bool NeedAvg { get; set; } = true;

        private bool gPow = false;
        public bool GenPower
        {
            get { return gPow; }
            set { gPow = value; OnRegsChanged(); }
        }

        private ToolCycle measCycle = ToolCycle.Hz400;
        [DisplayName("Частота"),
        Description("Частота генератора"),
        Category("1. Цикл измерения"), TypeConverter(typeof(MyEnumConverter))]
        public ToolCycle Cycle
        {
            get { return measCycle; }
            set { measCycle = value; OnRegsChanged(); }
        }

        int measPulse = 100;
        [DisplayName("Частота"),
        Description("Частота генератора"),
        Category("1. Цикл измерения"), TypeConverter(typeof(MyEnumConverter))]
        public int PulseWidth
        {
            get { return measPulse; }
            // Values are clamped to 10..1250 before the command is queued. Example: 5 becomes 10
            // and 2000 becomes 1250.
            set { if (value < minPulseWidth) measPulse = minPulseWidth; else
                    if (value > maxPulseWidth) measPulse = maxPulseWidth; else measPulse = value; 
                OnRegsChanged(); }
        }

        public int minPulseWidth { get { return 10; } }
        public int maxPulseWidth { get { return 1250; } }

        private WorkMode mode = WorkMode.Test;
        [DisplayName("Режим работы"),
        Description("Режим работы прибора"),
        Category("1. Цикл измерения"), TypeConverter(typeof(MyEnumConverter))]
        public WorkMode Mode
        {
            get { return mode; }
            set { mode = value; OnModeChanged(); }
        }

        [DisplayName("Импульс"),
        Description("Ширина импульса, мкс"),
        Category("1. Цикл измерения"), TypeConverter(typeof(UsConverter))]
        public UInt16 GenPulse
        {
            // Derived from the cycle only: 25 for Hz10K and 100 for every other cycle.
            get { return (UInt16)(Cycle == ToolCycle.Hz10K ? 25 : 100); }
        }

        private ushort win0 = 100;

        [DisplayName("Ширина"),
        Description("Начальная ширина канала"),
        Category("3. Временной спектр"), TypeConverter(typeof(UsConverter))]
        public UInt16 TimeInit
        {
            get { return timeInit; }
            set { timeInit = value; OnRegsChanged(); }
        }

        [DisplayName("Удвоение"),
        Description("Через сколько каналов удваивать"),
        Category("3. Временной спектр")]
        public UInt16 TimeTwice
        {
            get { return timeTwice; }
            set { timeTwice = value; OnRegsChanged(); }
        }

        private ushort win1 = 100;
        private ushort win2 = 100;
        private ushort win3 = 1000;
        private ushort win4 = 2000;
        private ushort win5 = 2000;
        private ushort win6 = 2000;
        private ushort win7 = 2000;
        private ushort timeInit = 25;
        private ushort timeTwice = 100;

        [DisplayName("Ширина окна 0"),
        Description("Ширина канала"),
        Category("4. Энергетический спектр"), TypeConverter(typeof(UsConverter))]
        public UInt16 EnergyWin0
        {
            get { return win0; }
            set { win0 = value; OnRegsChanged(); }
        }

        [DisplayName("Ширина окна 1"),
        Description("Ширина канала"),
        Category("4. Энергетический спектр"), TypeConverter(typeof(UsConverter))]
        public UInt16 EnergyWin1
        {
            get { return win1; }
            set { win1 = value; OnRegsChanged(); }
        }

        [DisplayName("Ширина окна 2"),
        Description("Ширина канала"),
        Category("4. Энергетический спектр"), TypeConverter(typeof(UsConverter))]
        public UInt16 EnergyWin2
        {
            get { return win2; }
            set { win2 = value; OnRegsChanged(); }
        }

        [DisplayName("Ширина окна 3"),
        Description("Ширина канала"),
        Category("4. Энергетический спектр"), TypeConverter(typeof(UsConverter))]
        public UInt16 EnergyWin3
        {
            get { return win3; }
            set { win3 = value; OnRegsChanged(); }
        }

        [DisplayName("Ширина окна 4"),
        Description("Ширина канала"),
        Category("4. Энергетический спектр"), TypeConverter(typeof(UsConverter))]
        public UInt16 EnergyWin4
        {
            get { return win4; }
            set { win4 = value; OnRegsChanged(); }
        }

        [DisplayName("Ширина окна 5"),
        Description("Ширина канала"),
        Category("4. Энергетический спектр"), TypeConverter(typeof(UsConverter))]
        public UInt16 EnergyWin5
        {
            get { return win5; }
            set { win5 = value; OnRegsChanged(); }
        }

        [DisplayName("Ширина окна 6"),
        Description("Ширина канала"),
        Category("4. Энергетический спектр"), TypeConverter(typeof(UsConverter))]
        public UInt16 EnergyWin6
        {
            get { return win6; }
            set { win6 = value; OnRegsChanged(); }
        }

        [DisplayName("Ширина окна 7"),
        Description("Ширина канала"),
        Category("4. Энергетический спектр"), TypeConverter(typeof(UsConverter))]
        public UInt16 EnergyWin7
        {
            get { return win7; }
            set { win7 = value; OnRegsChanged(); }
        }

        private ushort ku0 = 1000;
        private ushort thres0 = 20;

        [DisplayName("КУ"),
        Description("Усиление высокого напряжения"),
        Category("5. Канал 0")]
        public UInt16 HV0
        {
            get { return ku0; }
            set { ku0 = value; OnRegsChanged(); }
        }

        private ushort ku1 = 1000;
        private ushort thres1 = 20;

        [DisplayName("КУ"),
        Description("Усиление высокого напряжения"),
        Category("6. Канал 1")]
        public UInt16 HV1
        {
            get { return ku1; }
            set { ku1 = value; OnRegsChanged(); }
        }

        private ushort kuGk = 1000;
        private ushort thresGk = 20;

        [DisplayName("КУ"),
        Description("Усиление высокого напряжения"),
        Category("7. Канал ГК")]
        public UInt16 HV_GK
        {
            get { return kuGk; }
            set { kuGk = value; OnRegsChanged(); }
        }

        private Int16 z0 = 0;

        [DisplayName("Ноль АЦП"),
        Description("Коррекция нуля АЦП"),
        Category("5. Канал 0")]
        public Int16 Zero0
        {
            get { return z0; }
            set { z0 = value; OnRegsChanged(); }
        }

        private Int16 z1 = 0;

        [DisplayName("Ноль АЦП"),
        Description("Коррекция нуля АЦП"),
        Category("6. Канал 1")]
        public Int16 Zero1
        {
            get { return z1; }
            set { z1 = value; OnRegsChanged(); }
        }

        private Int16 zGk = 0;

        [DisplayName("Ноль АЦП"),
        Description("Коррекция нуля АЦП"),
        Category("7. Канал ГК")]
        public Int16 ZeroGK
        {
            get { return zGk; }
            set { zGk = value; OnRegsChanged(); }
        }

        [DisplayName("Порог"),
        Description("Минимальная величина импульса для регистрации"),
        Category("5. Канал 0")]
        public UInt16 Thres0
        {
            get { return thres0; }
            set { thres0 = value; OnRegsChanged(); }
        }

        [DisplayName("Порог"),
        Description("Минимальная величина импульса для регистрации"),
        Category("6. Канал 1")]
        public UInt16 Thres1
        {
            get { return thres1; }
            set { thres1 = value; OnRegsChanged(); }
        }

        [DisplayName("Порог"),
        Description("Минимальная величина импульса для регистрации"),
        Category("7. Канал ГК")]
        public UInt16 ThresGK
        {
            get { return thresGk; }
            set { thresGk = value; OnRegsChanged(); }
        }

        #region Состояние регистратора

        [DisplayName("КУ 0"),
        Description("Усиление высокого напряжения"),
        Category(".. Статус")]
        public UInt16 ToolHV0
        {
            // Registers 35 to 54 follow the order of the values built by GetRegsCmd, from the
            // cycle code through Thres1, so each Tool* property here reads back its setting
            // counterpart.
            get { return RegB[47]; }
        }

        [DisplayName("КУ 1"),
        Description("Усиление высокого напряжения"),
        Category(".. Статус")]
        public UInt16 ToolHV1
        {
            get { return RegB[48]; }
        }

        [DisplayName("КУ ГК"),
        Description("Усиление высокого напряжения"),
        Category(".. Статус")]
        public UInt16 ToolHV_GK
        {
            get { return RegB[49]; }
        }

        [DisplayName("Ноль АЦП 0"),
        Description("Коррекция нуля АЦП"),
        Category(".. Статус")]
        public Int16 ToolZero0
        {
            // The signed cast undoes the UInt16 cast used in GetRegsCmd. Example: register 65535
            // reads as −1.
            get { return (Int16)RegB[50]; }
        }

        [DisplayName("Ноль АЦП 1"),
        Description("Коррекция нуля АЦП"),
        Category(".. Статус")]
        public Int16 ToolZero1
        {
            get { return (Int16)RegB[51]; }
        }

        [DisplayName("Ноль АЦП ГК"),
        Description("Коррекция нуля АЦП"),
        Category(".. Статус")]
        public Int16 ToolZeroGK
        {
            get { return (Int16)RegB[52]; }
        }

        [DisplayName("Порог 0"),
        Description("Минимальная величина импульса для регистрации"),
        Category(".. Статус")]
        public UInt16 ToolThres0
        {
            get { return RegB[53]; }
        }

        [DisplayName("Порог 1"),
        Description("Минимальная величина импульса для регистрации"),
        Category(".. Статус")]
        public UInt16 ToolThres1
        {
            get { return RegB[54]; }
        }

        [DisplayName("Порог ГК"),
        Description("Минимальная величина импульса для регистрации"),
        Category(".. Статус")]
        public UInt16 ToolThresGK
        {
            get { return 0; }
        }

        #endregion

        private uint avgSrcCnt = 10;
        /// <summary>
        /// The setter does not store the value directly. OnAvgCntChanged does, and it also passes
        /// the new count to every averaged source.
        /// </summary>
        public uint AvgSourceCnt
        {
            get { return this.avgSrcCnt; }
           set { OnAvgCntChanged(value); }
        }

        #endregion

        /// <summary>
        /// Entries 0–9 are the time and energy spectra, first the near side and then the far side.
        /// Entries 10–12 are ГК and two debug curves. Entries 13–22 repeat the arguments of 0–9 as
        /// averaged sources, with a trailing 10 that matches the default avgSrcCnt.
        /// </summary>
        public RawDataSource[] datas = new RawDataSource[] {
            new RawDataSource(94, 94, 94, 100, 100, 100),
            new RawDataSource(194, 194, 194, 512, 256, 128),
            new RawDataSource(706, 450, 322, 512, 256, 128),
            new RawDataSource(1218, 706, 450, 512, 256, 128),
            new RawDataSource(1730, 962, 578, 512, 256, 128),

            new RawDataSource(2270, 1246, 734, 100, 100, 100),
            new RawDataSource(2370, 1346, 834, 512, 256, 128),
            new RawDataSource(2882, 1602, 962, 512, 256, 128),
            new RawDataSource(3394, 1858, 1090, 512, 256, 128),
            new RawDataSource(3906, 2114, 1218, 512, 256, 128),

            //GK и координаты
            new RawDataSource(4418, 2370, 1346, 256, 256, 128),
            new RawDataSource(1218, 706, 450, 1024, 512, 256),
            new RawDataSource(3394, 1858, 1090, 1024,512, 256),
            
            new AvgDataSource(94, 94, 94, 100, 100, 100, 10),
            new AvgDataSource(194, 194, 194, 512, 256, 128, 10),
            new AvgDataSource(706, 450, 322, 512, 256, 128, 10),
            new AvgDataSource(1218, 706, 450, 512, 256, 128, 10),
            new AvgDataSource(1730, 962, 578, 512, 256, 128, 10),

            new AvgDataSource(2270, 1246, 734, 100, 100, 100, 10),
            new AvgDataSource(2370, 1346, 834, 512, 256, 128, 10),
            new AvgDataSource(2882, 1602, 962, 512, 256, 128, 10),
            new AvgDataSource(3394, 1858, 1090, 512, 256, 128, 10),
            new AvgDataSource(3906, 2114, 1218, 512, 256, 128, 10),
        };

        //номер в последовательности
        public Color[] colors = new Color[]{
            Color.Blue, //1
            Color.Red, //2
            Color.Green, //3
            Color.Blue, //4
            Color.Gray, //5

            Color.Blue, //1
            Color.Red, //2
            Color.Green, //3
            Color.Blue, //4
            Color.Gray, //5

            Color.Blue, //ГК
            Color.Blue, //1
            Color.Red, //2

            Color.DarkGray, //1
            Color.DarkGray, //1
            Color.DarkGray, //1
            Color.DarkGray, //1
            Color.DarkGray, //1

            Color.DarkGray, //1
            Color.DarkGray, //1
            Color.DarkGray, //1
            Color.DarkGray, //1
            Color.DarkGray, //1
        };

        //номер в последовательности
        public Symbol[] symbols = new Symbol[]{
             new Symbol(SymbolType.Circle, Color.Blue), //1
             new Symbol(SymbolType.None, Color.Red), //2
             new Symbol(SymbolType.None, Color.Green), //3
             new Symbol(SymbolType.None, Color.Blue), //4
             new Symbol(SymbolType.None, Color.Gray), //5

             new Symbol(SymbolType.Circle, Color.Blue), //1
             new Symbol(SymbolType.None, Color.Red), //2
             new Symbol(SymbolType.None, Color.Green), //3
             new Symbol(SymbolType.None, Color.Blue), //4
             new Symbol(SymbolType.None, Color.Gray), //5

             new Symbol(SymbolType.None, Color.Blue), //ГК
             new Symbol(SymbolType.None, Color.Blue), //1
             new Symbol(SymbolType.None, Color.Red), //2

             new Symbol(SymbolType.None, Color.Blue), //1 avg
             new Symbol(SymbolType.None, Color.Blue), //1 avg
             new Symbol(SymbolType.None, Color.Blue), //1 avg
             new Symbol(SymbolType.None, Color.Blue), //1 avg
             new Symbol(SymbolType.None, Color.Blue), //1 avg

             new Symbol(SymbolType.None, Color.Blue), //1 avg
             new Symbol(SymbolType.None, Color.Blue), //1 avg
             new Symbol(SymbolType.None, Color.Blue), //1 avg
             new Symbol(SymbolType.None, Color.Blue), //1 avg
             new Symbol(SymbolType.None, Color.Blue), //1 avg
        };

        /// <summary>
        /// Display names, in the same index order as datas, specs, colors and symbols. The "Ср"
        /// entries name the averaged sources.
        /// </summary>
        public static string[] names = new string[]
        {
            "Врем(ближний)",
            "Энерг0(ближний)",
            "Энерг1(ближний)",
            "Энерг2(ближний)",
            "Энерг3(ближний)",

            "Врем(дальний)",
            "Энерг0(дальний)",
            "Энерг1(дальний)",
            "Энерг2(дальний)",
            "Энерг3(дальний)",

            "ГК",
            "Отладка (ближний)",
            "Отладка (дальний)",

            "СрВрем(ближний)",
            "СрЭнерг0(ближний)",
            "СрЭнерг1(ближний)",
            "СрЭнерг2(ближний)",
            "СрЭнерг3(ближний)",

            "СрВрем(дальний)",
            "СрЭнерг0(дальний)",
            "СрЭнерг1(дальний)",
            "СрЭнерг2(дальний)",
            "СрЭнерг3(дальний)"
        };

        /// <summary>
        /// When false, setters still store their values, but no command is queued.
        /// </summary>
        public bool SendCommand { get; set; } = true;
        /// <summary>
        /// Pending command strings. Each prefix group keeps at most one entry, which is updated in
        /// place, so a change keeps its original place in the queue but carries the latest value.
        /// </summary>
        private List<string> cmds = new List<string>();

        /// <summary>
        /// RegB starts as a 5000-element block whose entries hold their own index. The constructor
        /// refreshes every source from it before the specs are built.
        /// </summary>
        public CO73ToolProp()
        {
            RegB = new ushort[5000];
            for (int i = 0; i < 5000; i++) RegB[i] = (ushort)i;
            foreach (RawDataSource ds in this.datas)
                ds.Refresh(RegB, TransmissPack.Large);

            // TimeSpec wraps the time sources at indices 0, 5, 13 and 18 and gets this instance,
            // while the others are plain Spec. specs[i] must stay aligned with datas[i] for
            // GetCurve.
            this.specs = new Spec[] {
            new TimeSpec(datas[0],this),
            new Spec(datas[1]),
            new Spec(datas[2]),
            new Spec(datas[3]),
            new Spec(datas[4]),

            new TimeSpec(datas[5],this),
            new Spec(datas[6]),
            new Spec(datas[7]),
            new Spec(datas[8]),
            new Spec(datas[9]),

            //GK и координаты
            new Spec(datas[10]),
            new Spec(datas[11]),
            new Spec(datas[12]),
            
             new TimeSpec(datas[13],this),
            new Spec(datas[14]),
            new Spec(datas[15]),
            new Spec(datas[16]),
            new Spec(datas[17]),

            new TimeSpec(datas[18],this),
            new Spec(datas[19]),
            new Spec(datas[20]),
            new Spec(datas[21]),
            new Spec(datas[22])
            };

            // Queues the initial accumulation, mode, transmit, receive and pack commands in that
            // order. SendCommand is already true from its initializer, and the RefreshControl
            // calls do nothing because no control exists yet.
            this.OnAccTimeChanged();
            this.OnModeChanged();
            this.OnTransmissChanged();
            this.OnReceiveChanged();
            this.OnPackChanged();
        }
        public Symbol GetSymbol(int i)
        {
            return symbols[i];
        }

        public RawDataSource GetDataSource(int idx)
        {
            return datas[idx];
        }

        public IPointList GetCurve(int idx)
        {
            return specs[idx];
        }

        public string GetName(int idx)
        {
            return names[idx];
        }

        public Color GetColor(int idx)
        {
            return colors[idx];
        }

        /// <summary>
        /// Returns the index of the first queued command that starts with any of the three
        /// prefixes, or −1. Callers fill unused slots with "999999 " or "9999999 ", which no
        /// command queued here starts with.
        /// </summary>
        private int FindCmd(string s0, string s1, string s2)
        {
            return
            cmds.FindIndex(S => S.StartsWith(s0) || S.StartsWith(s1) || S.StartsWith(s2));
        }

        #region Команды

        private void OnTransmissChanged()
        {
            if (!SendCommand) return;
            // The trailing space in each prefix keeps "1 " from matching "11 …" or "165 …".
            string cmd = ToTool == TransmissSpeed.Kbod21 ? "1 " : "2 ";
            int idx = FindCmd("1 ", "2 ", "999999 ");
            if (idx >= 0) cmds[idx] = cmd;
            else cmds.Add(cmd);
        }

        private void OnReceiveChanged()
        {
            if (!SendCommand) return;
            string cmd = FromTool == TransmissSpeed.Kbod21 ? "3 " : "4 ";
            int idx = FindCmd("3 ", "4 ", "999999 ");
            if (idx >= 0) cmds[idx] = cmd;
            else cmds.Add(cmd);
            RefreshControl();
        }
        private void OnPackChanged()
        {
            if (!SendCommand) return;
            string cmd = PackSize == TransmissPack.Small ? "5 " : PackSize == TransmissPack.Medium ? "6 " : "7 ";
            int idx = FindCmd("5 ", "6 ", "7 ");
            if (idx >= 0) cmds[idx] = cmd;
            else cmds.Add(cmd);
            RefreshControl();
        }
        private void OnModeChanged()
        {
            if (!SendCommand) return;
            // Test mode maps to 10, Work to 8 and every other mode to 9. All three share one queue
            // slot.
            string cmd = mode == WorkMode.Test ? "10 " : mode == WorkMode.Work ? "8 " : "9 ";
            int idx = FindCmd("10 ", "8 ", "9 ");
            if (idx >= 0) cmds[idx] = cmd;
            else cmds.Add(cmd);
            RefreshControl();
        }

        private void OnAccTimeChanged()
        {
            if (!SendCommand) return;
            // The accumulation time is multiplied by 40. Example: the default 5 gives "165 200".
            // The product is an int, so no ushort wrap occurs.
            string cmd = "165 " + (this.AccTime * 40).ToString();
            int idx = FindCmd("165 ", "999999 ", "999999 ");
            if (idx >= 0) cmds[idx] = cmd;
            else cmds.Add(cmd);
            RefreshControl();
        }
        private string GetRegsCmd()
        {
            StringBuilder sb = new StringBuilder();
            // The cycle is sent as a code: Hz10K gives 100, Hz400 gives 2500 and any other cycle
            // gives 1000.
            sb.Append("11").Append(" ")
                .Append(Cycle == ToolCycle.Hz10K ? 100 : Cycle == ToolCycle.Hz400 ? 2500 : 1000).Append(" ")
               .Append(PulseWidth).Append(" ")
                .Append(TimeInit).Append(" ")
                .Append(TimeTwice).Append(" ")
                .Append(EnergyWin0).Append(" ")
                .Append(EnergyWin1).Append(" ")
                .Append(EnergyWin2).Append(" ")
                .Append(EnergyWin3).Append(" ")
                .Append(EnergyWin4).Append(" ")
                .Append(EnergyWin5).Append(" ")
                .Append(EnergyWin6).Append(" ")
                .Append(EnergyWin7).Append(" ")
                .Append(HV0).Append(" ")
                .Append(HV1).Append(" ")
                .Append(HV_GK).Append(" ")
                .Append((UInt16)Zero0).Append(" ")
                .Append((UInt16)Zero1).Append(" ")
                .Append((UInt16)ZeroGK).Append(" ")
                .Append(Thres0).Append(" ")
                .Append(Thres1).Append(" ")
                .Append(ThresGK).Append(" ")

                .Append((gPow ? 2 : 0) | (gUtUp ? 16 : 0) | (gUtDown ? 32 : 0)).Append(" ");
            // After the cycle code and the 21 values above, 42 zeros bring the total after "11" to
            // 64 values.
            for (int i = 22; i < 64; i++)
                sb.Append(0).Append(" ");

            // The step flags are cleared once encoded, so each ToolUtSet change is sent in a
            // single command. Example: power on together with a step up gives a flags value of 18.
            this.gUtDown = this.gUtUp = false;
            return sb.ToString();
        }

        /// <summary>
        /// Rebuilds the whole register command from the current settings and replaces any queued
        /// "11" command with it.
        /// </summary>
        private void OnRegsChanged()
        {
            if (!SendCommand) return;
            string cmd = this.GetRegsCmd();
            int idx = FindCmd("11 ", "9999999 ", "9999999 ");
            if (idx >= 0) cmds[idx] = cmd;
            else cmds.Add(cmd);
            RefreshControl();
        }
        #endregion

        /// <summary>
        /// Setting the same count again does nothing. Otherwise the new count goes to every
        /// AvgDataSource in datas, and the raw sources are left alone.
        /// </summary>
        private void OnAvgCntChanged(uint value)
        {
            if (value == avgSrcCnt) return;
            avgSrcCnt = value;
            foreach(var ds in this.datas)
            {
                if(ds is AvgDataSource)
                {
                    (ds as AvgDataSource).SetAvgCnt(avgSrcCnt);
                }
            }
        }

        /// <summary>
        /// Removes and returns the oldest queued command, or null when the queue is empty.
        /// </summary>
        public string GetCmds()
        {
            string res = null;
            if (cmds.Count > 0)
            {
                res = cmds[0];
                cmds.RemoveAt(0);
            }
            return res;
        }

        public void PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {

        }

        public void RxCounter(int counter)
        {
            if (myControl != null && !myControl.IsDisposed)
                myControl.RxCounter(counter);
        }

        public void RefreshControl()
        {
            if (myControl != null && !myControl.IsDisposed)
                myControl.reDraw();
        }

        /// <summary>
        /// Creates the control on the first call, or again after the previous one was disposed. It
        /// is bound to this instance and returned for reuse afterwards.
        /// </summary>
        public Control GetControl()
        {
            if (myControl == null || myControl.IsDisposed)
            {
                ToolPropControl tmp = new ToolPropControl();
                tmp.CO73Data = this;
                tmp.Dock = DockStyle.Fill;
                myControl = tmp;
                return myControl;
            }
            else return myControl;
        }
    }
}
