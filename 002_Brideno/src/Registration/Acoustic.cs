/*
 * Models an acoustic wave curve: settings that locate one wave inside a record's 16-bit channel
 * array (start channel, channel count, packing type, start time and step) and the code that
 * decodes those channels into samples. Decoded int samples can have their slow component removed
 * and be inverted, then are turned into scaled ushort or float arrays. The last wave found for the
 * curve's name is cached so records without one repeat it. A palette loaded lazily from a file
 * colours drawn rows and fills the palette entries of the GDT export header. WaveSize, the channel
 * count times ValuesPerPoint, sizes every decoded array and empty fallback, and unset view limits
 * are filled in from the wave start and length.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using Brideno.Parser;

namespace Brideno.Registration
{
    /// <summary>
    /// Акустика
    /// </summary>
    [GlobalizedObject("Brideno.Properties.Planshet")]
    public class Acoustic : Curve, IAcoustic
    {
        /// <summary>
        /// Last wave returned by GetDataForGdt. It is shown again for records that carry no wave
        /// until ClearPrevData sets it back to null.
        /// </summary>
        private ushort[] prevData;
        /// <summary>
        /// Palette intervals loaded from file on first use of Intervals. They stay cached until
        /// ClearPalett, even if PalettFile changes.
        /// </summary>
        private PalettIntervals palettIntervals;
        private Palett palett;
        /// <summary>
        /// Stored as an ARGB integer so the colour can be serialized. WaveLineColor converts it to
        /// and from Color.
        /// </summary>
        private bool visibleOnAcousticWindow;
        private int waveIntColor;
        private int windowStart;
        private int windowEnd;
        private int waveStartChannel;
        private ArrayValueType valueType;
        private string waveUnits;
        private int waveLengthChannel;
        private int waveStartMks;
        private decimal delta;
        private int startViewMks;
        private int endViewMks;
        private string palettFile;
        private bool filterZero;
        private bool invert;
        private string gainCondition;
        private int minScaleOnTable;
        private double valueDiv;

        #region Property

        /// <summary>
        /// стартовое положение (окно 1 канала, конкретика типа волны)
        /// </summary>
        [Browsable(false)]
        public double Count_Start => (double)CountStart;
        /// <summary>
        /// конечное положение  (окно 2 канала, конкретика типа волны)
        /// </summary>
        [Browsable(false)]
        public double Value_Cost => (double)ValueCost;
        /// <summary>
        /// положение первого маркера (маркера регистрации)
        /// </summary>
        [Browsable(false)]
        public double Record_Point => (double)RecordPoint;

        /// <summary>
        /// A single static parser serves every Acoustic instance.
        /// </summary>
        static ExpressionParser gainParser = new ExpressionParser();
        /// <summary>
        /// Формат записи - "Chanel+N>500 and Chanel-N>500
        /// </summary>
        public bool CheckGainCondition(RegistredData data)
        {
            // A missing or blank condition puts no restriction on the record, so every record
            // passes.
            if (GainCondition == null)
                return true;
            if (GainCondition.Trim().Length == 0)
                return true;
            try
            {
                // The expression is evaluated against the record's channel values. Any result
                // above zero passes, so 0 and negative results both reject.
                return gainParser.Parse(GainCondition, data.Chanels) > 0;
            }
            catch
            {
                // A condition that fails to parse or evaluate rejects the record instead of
                // throwing to the caller.
                return false;
            }
        }

		/// <summary>
		/// High-pass filter: subtracts a triple 50-sample moving average from the input, which
		/// removes the slow baseline. For example, a flat input of 100 gives 0 everywhere, and a
		/// wave riding on an offset of 100 loses that offset.
		/// </summary>
		static int[] FilterHigh(int[] a)
		{
			var f1 = Fil(Fil(Fil(a)));
			var res = new int[a.Length];
            for (int i = 0; i < res.Length; i++)
                res[i] = a[i] - f1[i];
            return res;
		}

		/// <summary>
		/// Moving average with output the same length as the input. The array needs at least 50
		/// samples, because the priming loop reads a[0] to a[49]. All divisions are integer
		/// divisions and truncate toward zero.
		/// </summary>
		private static int[] Fil(int[] a)
        {
			// RezMod / 2 is simply a.Length, so the middle loop runs from 25 to Length - 25.
			var RezMod = 2 * a.Length;
			var huPer = 50;
			var Fres = new int[a.Length]; //Выходной массив
			var sum = 0;

			// Primes the running sum with the first 50 samples before the window starts sliding.
			for (int i = 0; i < huPer; i++)
				sum += a[i];

			// The sliding window adds the sample entering at i + 25 and drops the one leaving at i
			// - 25, and divides by the 50 samples summed. For example, a flat input of 100 gives
			// 5000 / 50 = 100 in the middle and 100 at the edges.
			for (int i = huPer / 2; i < RezMod / 2 - huPer / 2; i++)
			{
				sum += a[i + huPer / 2];
				sum -= a[i - huPer / 2];
				Fres[i] = sum / huPer;
			}

			// The first 25 outputs average an odd-sized group of samples centred on ii. The group
			// is smaller the closer ii is to the start, so Fres[0] is just a[0].
			for (int ii = 0; ii < huPer / 2; ii++)
			{
				sum = a[ii];
				var count = 1;
				for (int ju = 0; ju < ii; ju++)
				{
					count += 2;
					sum += a[ii - ju];
					sum += a[ii + ju];
				}
				Fres[ii] = sum / count;
			}

			// The last 25 outputs work the same way in mirror image. Their group shrinks toward
			// the end, so the final output is made from a[Length - 1] alone.
			for (int iii = RezMod / 2 - huPer / 2; iii < RezMod / 2; iii++)
			{
				sum = a[iii];
				var count = 1;
				for (int jj = 0; jj < RezMod / 2 - iii; jj++)
				{
					count += 2;
					sum += a[iii - jj];
					sum += a[iii + jj];
				}
				Fres[iii] = sum / count;
			}
			return Fres;
		}

		#endregion

		#region Serialize

        /// <summary>
        /// valueDiv starts at 1 so GetUInt16Array does not divide by zero by default. "Default" is
        /// the palette name that Intervals looks up.
        /// </summary>
        public Acoustic()
        {
            visibleOnAcousticWindow = true;
            waveIntColor = Color.Red.ToArgb();
            palettFile = "Default";
            valueDiv = 1;
            Name = "Акустика";
            LineColor = Color.Black;
            WaveUnits = StringExtentions.Loc("мкс", "сн", null);
        }
        #endregion

    #region Base

        public override string GetMethodName()
        {
            return StringExtentions.Loc("Акустика", "Acoustic", "Acoustic");
        }

        public override string ConvertToString()
        {
            return "Акуст";
        }

        /// <summary>
        /// Очистить историю. То что кэшируется для ускорения быстродействия
        /// </summary>
        public override void ClearPrevData()
        {
            prevData = null;
        }

        /// <summary>
        /// Returns the named wave from the record when there is one. Otherwise it returns the last
        /// wave it returned, and if nothing was cached, a zero-filled array of WaveSize samples.
        /// </summary>
        public override object GetDataForGdt(OneStepRecord r, bool previousIfEmpty)
        {
            if (r != null && r.AcData.ContainsKey(Name))
            {
                // The cache holds the same array object that is stored in the record, not a copy.
                prevData = r.AcData[Name];
                return r.AcData[Name];
            }

            // A null record, or one without this curve's name, repeats the previous wave so gaps
            // in the log show the last known wave.
            if(prevData != null)
                return prevData;
            
            return new ushort[WaveSize];
        }

        /// <summary>
        /// Only the first and last ruler labels get text. For example, with labelCount 5, label 0
        /// shows StartViewMks, label 4 shows EndViewMks and labels 1 to 3 are empty.
        /// </summary>
        public override string GetRulerLabelText(int labelNum, int labelCount)
        {
            int viewMks;
            if (labelNum == 0)
                viewMks = StartViewMks;
            else if (labelNum == labelCount - 1)
                viewMks = EndViewMks;
            else
                return "";
            return viewMks.ToString() + ", " + WaveUnits;
        }

        /// <summary>
        /// Палетка
        /// </summary>
        [XmlIgnore]
        private PalettIntervals Intervals
        {
            get
            {
                // The path is built from PalettFile on every access, but the file is checked and
                // read only while nothing is cached.
                var intervalPaths = RegPaths.PalettsPath + PalettFile + ".txt";
                if (palettIntervals != null)
                    return palettIntervals;
                // A missing palette file throws. GetGdtWriter swallows this exception, but Palett
                // and AccArrayToIntArray pass it on.
                if (!File.Exists(intervalPaths))
                    throw new Exception("Палетка не найдена " + PalettFile);
                palettIntervals = PalettIntervals.FromFile(intervalPaths);
                return palettIntervals;
            }
            set
            {
                palettIntervals = value;
            }
        }
        [Browsable(false)]
        public Palett Palett
        {
            get
            {
                // Built once from Intervals. A new PalettFile takes effect only after ClearPalett
                // drops both caches.
                if (palett == null)
                    palett = new Palett(Intervals);
                return palett;
            }
        }

        public void ClearPalett()
        {
            palett = null;
            palettIntervals = null;
        }

        /// <summary>
        /// Decodes the channels WaveStartChannel to WaveStartChannel + WaveLengthChannel - 1 into
        /// WaveSize int samples, according to ValueType. It then applies FilterZero and Invert in
        /// that order. A ValueType that no case handles leaves all samples zero.
        /// </summary>
        public int[] GetInt32Array(RegData rd)
        {
            // Channels past the end of DataB are skipped, so their samples stay zero.
            var destinationArray = new int[WaveSize];

            switch (ValueType)
            {
                case ArrayValueType.TwoBytes:
                    for (var index = 0; index < WaveLengthChannel; ++index)
                    {
                        // WaveStartChannel is 1-based: a start of 1 reads DataB[0].
                        var channelIndex = WaveStartChannel + index - 1;
                        if (channelIndex < rd.DataB.Length)
                            destinationArray[index] = (short)rd.DataB[channelIndex];
                    }
                    break;
                case ArrayValueType.FourBytesLoHi:
                {
                    // BinaryWriter writes each word little-endian, so for each pair of channels
                    // the first word becomes the low half of the Int32. For example, 0x0001
                    // followed by 0x0002 gives 0x00020001 = 131073.
                    var memoryStream = new MemoryStream();
                    var binaryReader = new BinaryReader(memoryStream);
                    var binaryWriter = new BinaryWriter(memoryStream);
                    for (var index = 0; index < WaveLengthChannel; ++index)
                    {
                        var channelIndex = WaveStartChannel + index - 1;
                        if (channelIndex < rd.DataB.Length)
                            binaryWriter.Write(rd.DataB[channelIndex]);
                    }
                    memoryStream.Position = 0L;
                    for (var index = 0; index < WaveSize; ++index)
                    {
                        // Only whole 4-byte groups are read. With an odd channel count the last
                        // word is ignored, which matches WaveSize = count * 0.5 truncated.
                        if (binaryReader.BaseStream.Position + 4L <= binaryReader.BaseStream.Length)
                            destinationArray[index] = binaryReader.ReadInt32();
                    }
                    break;
                }
                case ArrayValueType.OneByteSing:
                    for (var index1 = 0; index1 < WaveLengthChannel; ++index1)
                    {
                        // Like TwoBytes, these byte formats skip channels beyond DataB, leaving zeros.
                        // The low byte becomes the even sample and the high byte the odd one. For
                        // example, 0x80FF gives -1 and then -128.
                        if (WaveStartChannel + index1 - 1 >= rd.DataB.Length) continue;
                        // The words use the same channel pairing as FourBytesLoHi, read as a
                        // float, multiplied by 100 and truncated toward zero. For example, 1.234
                        // becomes 123.
                        ushort i = rd.DataB[WaveStartChannel + index1 - 1];
                        sbyte lowByte = (sbyte)(i & byte.MaxValue);
                        sbyte highByte = (sbyte)((i >> 8) & byte.MaxValue);
                        destinationArray[index1 * 2] = lowByte;
                        destinationArray[index1 * 2 + 1] = highByte;
                    }
                    break;
                case ArrayValueType.OneByteUnSing:
                    for (var index1 = 0; index1 < WaveLengthChannel; ++index1)
                    {
                        if (WaveStartChannel + index1 - 1 >= rd.DataB.Length) continue;
                        ushort j = rd.DataB[WaveStartChannel + index1 - 1];
                        byte lowByte = (byte)(j & byte.MaxValue);
                        byte highByte = (byte)((j >> 8) & byte.MaxValue);
                        destinationArray[index1 * 2] = lowByte;
                        destinationArray[index1 * 2 + 1] = highByte;
                    }
                    break;
                case ArrayValueType.OneByteUnSingRevers:
                    for (var index1 = 0; index1 < WaveLengthChannel; ++index1)
                    {
                        if (WaveStartChannel + index1 - 1 >= rd.DataB.Length) continue;
                        ushort j = rd.DataB[WaveStartChannel + index1 - 1];
                        byte lowByte = (byte)(j & byte.MaxValue);
                        byte highByte = (byte)((j >> 8) & byte.MaxValue);
                        destinationArray[index1 * 2] = highByte;
                        destinationArray[index1 * 2 + 1] = lowByte;
                    }
                    break;
                case ArrayValueType.Float:
                {
                    var memoryStream = new MemoryStream();
                    var binaryReader = new BinaryReader(memoryStream);
                    var binaryWriter = new BinaryWriter(memoryStream);
                    for (var index = 0; index < WaveLengthChannel; ++index)
                    {
                        var channelIndex = WaveStartChannel + index - 1;
                        if (channelIndex < rd.DataB.Length)
                            binaryWriter.Write(rd.DataB[channelIndex]);
                    }
                    memoryStream.Position = 0L;
                    for (var index = 0; index < WaveSize; ++index)
                    {
                        if (binaryReader.BaseStream.Position + 4L <= binaryReader.BaseStream.Length)
                        {
                            var scaled = binaryReader.ReadSingle() * 100f;
                            destinationArray[index] = (int)scaled;
                        }
                    }
                    break;
                }
                // Every channel is unpacked most-significant bit first into one bit stream. The
                // stream is then cut into 10-bit values, so 16 channels give 256 bits and 25
                // values.
                case ArrayValueType.Pack8to5Meltelin:
                {
                    var bits = new List<int>();
                    for (var index = 0; index < WaveLengthChannel; ++index)
                    {
                        var channelIndex = WaveStartChannel + index - 1;
                        if (channelIndex >= rd.DataB.Length)
                            continue;
                        var data = rd.DataB[channelIndex];
                        for (var bit = 0; bit < 16; ++bit)
                            bits.Add(data >> (15 - bit) & 1);
                    }
                    var values = new List<int>();
                    var value = 0;
                    var bitIndex = 0;
                    for (var index = 0; index < bits.Count; ++index)
                    {
                        // The 10 bits fill bits 15 to 6 of the value, so the code ends up shifted
                        // left by 6. For example, ten 1 bits give 0xFFC0 = 65472.
                        value |= bits[index] << (15 - bitIndex);
                        bitIndex++;
                        // Fewer than 10 bits left over at the end of the stream produce no value.
                        if (bitIndex == 10)
                        {
                            values.Add(value);
                            value = 0;
                            bitIndex = 0;
                        }
                    }
                    for (var index = 0; index < values.Count; ++index)
                    {
                        // Values beyond WaveSize, the length that the truncated 1.6 factor allows,
                        // are dropped.
                        if (index < destinationArray.Length)
                            destinationArray[index] = values[index];
                    }
                    break;
                }
            }

            // Filtering needs WaveSize of at least 50, as Fil does.
            if (FilterZero)
				destinationArray = FilterHigh(destinationArray);
            // Inversion runs after filtering, so it flips the filtered wave.
            if (Invert)
            {
                for (var index = 0; index < destinationArray.Length; ++index)
                    destinationArray[index] = -destinationArray[index];
            }
            return destinationArray;
        }

        public ushort[] GetUInt16Array(RegData rd)
        {
            var int32Array = GetInt32Array(rd);
            var destinationArray = new ushort[int32Array.Length];
            for (var lofindeDown = 0; lofindeDown < destinationArray.Length; ++lofindeDown)
                destinationArray[lofindeDown] = (ushort)(int)(int32Array[lofindeDown] / ValueDiv);
            return destinationArray;
        }

        public float[] GetFloatArray(RegData rd)
        {
            var int32Array = GetInt32Array(rd);
            var destinationArray = new float[int32Array.Length];
            for (var index = 0; index < destinationArray.Length; ++index)
                destinationArray[index] = int32Array[index];
            return destinationArray;
        }

        [Browsable(false)]
        public bool VisibleOnAcousticWindow
        {
            get
            {
                return visibleOnAcousticWindow;
            }
            set
            {
                visibleOnAcousticWindow = value;
            }
        }

        [Browsable(false)]
        public int WaveIntColor
        {
            get
            {
                return waveIntColor;
            }
            set
            {
                waveIntColor = value;
            }
        }

        /// <summary>
        /// Not serialized itself: the colour is saved through WaveIntColor.
        /// </summary>
        [PropertyOrder(30)]
        [GDisplayName("Цвет линии ВК")]
        [XmlIgnore]
        public virtual Color WaveLineColor
        {
            get
            {
                return Color.FromArgb(WaveIntColor);
            }
            set
            {
                WaveIntColor = value.ToArgb();
            }
        }

        /// <summary>
        /// The curve's line colour is always the wave colour. Values assigned here are discarded,
        /// so set WaveLineColor instead.
        /// </summary>
        [Browsable(false)]
        public override Color LineColor
        {
            get
            {
                return WaveLineColor;
            }
            set
            {
            }
        }

        [Browsable(false)]
        public int WindowStart
        {
            get
            {
                return windowStart;
            }
            set
            {
                windowStart = value;
            }
        }

        [Browsable(false)]
        public int WindowEnd
        {
            get
            {
                return windowEnd;
            }
            set
            {
                windowEnd = value;
            }
        }

        /// <summary>
        /// These overrides only hide the base values from the property grid. Storage stays in
        /// Curve.
        /// </summary>
        [Browsable(false)]
        public override decimal CountStart
        {
            get
            {
                return base.CountStart;
            }
            set
            {
                base.CountStart = value;
            }
        }

        [Browsable(false)]
        public override decimal ValueCost
        {
            get
            {
                return base.ValueCost;
            }
            set
            {
                base.ValueCost = value;
            }
        }

        /// <summary>
        /// Начало волны от источника данных в каналах.
        /// </summary>
        [TxtFormatter]
        [PropertyOrder(100)]
        public int WaveStartChannel
        {
            get { return waveStartChannel; }
            set
            {
                waveStartChannel = value;
            }
        }

        [TypeConverter(typeof(EnumTypeConverter))]
        [TxtFormatter]
        [GDisplayName("Тип получения значения")]
        [PropertyOrder(105)]
        public ArrayValueType ValueType
        {
            get
            {
                return valueType;
            }
            set
            {
                valueType = value;
            }
        }

        [GDisplayName("Ед. измерения развертки")]
        [PropertyOrder(106)]
        public string WaveUnits
        {
            get
            {
                return waveUnits;
            }
            set
            {
                waveUnits = value;
            }
        }

        /// <summary>
        /// Указывает число значений волны, соответствующих одному расчетному элементу волны (на один расчетный элемент CountOfWave приходится ValuesPerPoint значений CountOfWaveReg)
        /// </summary>
        [Browsable(false)]
        public decimal ValuesPerPoint
        {
            // Samples per channel word. The 8-bit types split each word into two samples, so the
            // factor is 2. The 32-bit types need two words per sample, so it is 0.5. The 10-bit
            // packing gives 16 / 10 = 1.6. TwoBytes and any other type give 1.
            get
            {
                switch (ValueType)
                {
                    case ArrayValueType.OneByteSing:
                        return new decimal(2);
                    case ArrayValueType.OneByteUnSingRevers:
                        return new decimal(2);
                    case ArrayValueType.OneByteUnSing:
                        return new decimal(2);
                    case ArrayValueType.FourBytesLoHi:
                        return new decimal(5, 0, 0, false, 1);
                    case ArrayValueType.Float:
                        return new decimal(5, 0, 0, false, 1);
                    case ArrayValueType.Pack8to5Meltelin:
                        return new decimal(16, 0, 0, false, 1);
                }
                return decimal.One;
            }
        }

        /// <summary>
        /// Длина волны в каналах
        /// </summary>
        [PropertyOrder(110)]
        [TxtFormatter]
        public int WaveLengthChannel
        {
            get
            {
                return waveLengthChannel;
            }
            set
            {
                waveLengthChannel = value;
            }
        }

        [GDisplayName("Размер волны")]
        [PropertyOrder(111)]
        public int WaveSize
        {
            get
            {
                // The product is truncated. For example, Pack8to5Meltelin with 11 channels gives
                // 17.6 and therefore 17 samples.
                return (int)(WaveLengthChannel * ValuesPerPoint);
            }
        }

        /// <summary>
        /// Начало волны (мкс)
        /// </summary>
        [PropertyOrder(120)]
        [GDisplayName("Начало волны (развертка)")]
        public int WaveStartMks
        {
            get
            {
                return waveStartMks;
            }
            set
            {
                waveStartMks = value;
            }
        }

        [TxtFormatter]
        [PropertyOrder(130)]
        [GDisplayName("Дельта")]
        public decimal Delta
        {
            get { return delta; }
            set
            {
                delta = value;
            }
        }

        /// <summary>
        /// Длина волны в единицах развертки
        /// </summary>
        [PropertyOrder(140)]
        public int WaveLengthMks
        {
            get
            {
                // The product is truncated. For example, Delta 0.5 and WaveSize 101 give 50.
                return (int)(Delta * WaveSize);
            }
        }

        [PropertyOrder(150)]
        [GDisplayName("Начало отображения")]
        [TxtFormatter]
        public int StartViewMks
        {
            get
            {
                // A negative start falls back to WaveStartMks and is stored. The default of 0 is
                // not negative, so it is kept.
                if (startViewMks < 0)
                {
                    startViewMks = waveStartMks;
                }
                return startViewMks;
            }
            set
            {
                startViewMks = value;
            }
        }

        [PropertyOrder(160)]
        [GDisplayName("Конец отображения")]
        [TxtFormatter]
        public int EndViewMks
        {
            get
            {
                // Zero means unset. The end is then computed once and stored, so later changes to
                // WaveStartMks, Delta or the channel count do not move it until it is set back to
                // 0. For example, start 100, Delta 2 and WaveSize 500 give 1100.
                if (endViewMks == 0)
                {
                    endViewMks = WaveStartMks + WaveLengthMks;
                }
                return endViewMks;
            }
            set
            {
                endViewMks = value;
            }
        }
        [FileSearсh(Path = @"Paletts\", Ext = ".Palett")]
        [TxtFormatter]
        [PropertyOrder(170)]
        public string PalettFile
        {
            get { return palettFile; }
            set
            {
                // Setting a new file does not clear the cached palette.
                palettFile = value;
            }
        }

        [TypeConverter(typeof(BooleanTypeConverter))]
        [PropertyOrder(180)]
        [GDisplayName("Убрать постоянную состовляющую")]
        public bool FilterZero
        {
            get { return filterZero; }
            set
            {
                filterZero = value;
            }
        }

        [GDisplayName("Инвертировать волну")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [PropertyOrder(200)]
        public bool Invert
        {
            get { return invert; }
            set
            {
                invert = value;
            }
        }

        [GDisplayName("Условие")]
        [PropertyOrder(220)]
        public string GainCondition
        {
            get { return gainCondition; }
            set
            {
                gainCondition = value;
            }
        }

        [GDisplayName("Минимальный масштаб по Y в заголовке планшета")]
        [PropertyOrder(210)]
        public int MinScaleOnTable
        {
            get { return minScaleOnTable; }
            set
            {
                minScaleOnTable = value;
            }
        }

        [GDisplayName("Делитель значения")]
        [PropertyOrder(210)]
        public double ValueDiv
        {
            get { return valueDiv; }
            set
            {
                valueDiv = value;
            }
        }

        /// <summary>
        /// Starts from the base writer, then adds the wave's time axis and the palette's colour and
        /// value pairs to its header.
        /// </summary>
        public override GDTWriter GetGdtWriter(string fileName)
        {
            GDTWriter gdtWriter;
            gdtWriter = base.GetGdtWriter(fileName);
            gdtWriter.Params.Format = 3;
            gdtWriter.Params.Begin = WaveStartMks;
            gdtWriter.Params.Delta = Delta;
            // End is the time of the last sample, not one step past it. For example, 100 + 2 *
            // (500 - 1) = 1098.
            gdtWriter.Params.End = WaveStartMks + Delta * (WaveSize - decimal.One);
            int logFrameIndex = 0;
            // Any exception, such as a missing palette file, is swallowed. Entries added before
            // the failure stay in the header, and the writer is returned anyway.
            try
            {
                gdtWriter.Addit.Add("KOL_PALETT", Intervals.Count.ToString());
                foreach (AcPalettInterval acPalettInterval1 in Intervals)
                {
                    Color color = acPalettInterval1.Color;
                    // Packs the colour with red in the low byte and blue in the high byte: pure
                    // red gives 255 and pure blue gives 16711680.
                    int colorRgb = color.R | color.G << 8 | color.B << 16;
                    gdtWriter.Addit.Add("LOGPAL_COL_" + logFrameIndex.ToString(), colorRgb.ToString());
                    gdtWriter.Addit.Add("LOGPAL_VAL_" + logFrameIndex.ToString(), acPalettInterval1.Value.ToString());
                    ++logFrameIndex;
                }
            }
            catch
            {
            }
            return gdtWriter;
        }

        /// <summary>
        /// One drawn row: the samples from StartViewMks to EndViewMks spread over fieldCount
        /// pixels, each coloured through the palette. Pixels outside the wave stay 0.
        /// </summary>
        public uint[] AccArrayToIntArray(ushort[] acc, int fieldCount)
        {
            // A negative fieldCount gives an empty row. A null or empty wave, or a zero Delta,
            // gives a row of zeros.
            var result = new uint[Math.Max(fieldCount, 0)];
            if (acc == null || acc.Length == 0 || Delta == 0)
                return result;
            var colors = Palett.Colors;
            decimal startIndex = (StartViewMks - WaveStartMks) / Delta;
            decimal endIndex = (EndViewMks - WaveStartMks) / Delta;
            for (int x = 0; x < result.Length; x++)
            {
                // Pixels map linearly from the start index toward the end index, and the result is
                // truncated. For example, WaveStartMks 100, Delta 2, view 100 to 500 and 100
                // pixels give indices 0 to 200, and pixel 50 reads sample 100.
                int index = (int)(startIndex + (endIndex - startIndex) * x / result.Length);
                if (index >= 0 && index < acc.Length)
                    result[x] = colors[acc[index]];
            }
            return result;
        }

        /// <summary>
        /// Linear interpolation that inserts koef steps between each pair of neighbouring samples,
        /// read as signed shorts. The final input sample is not appended. For example, [0, 10] with
        /// koef 5 gives [0, 2, 4, 6, 8].
        /// </summary>
        public ushort[] Interpol(ushort[] d, int koef)
        {
            // A single input sample gives an empty result.
            var result = new ushort[(d.Length - 1) * koef];
            for (var index1 = 0; index1 < d.Length - 1; ++index1)
            {
				var startValue = (float)(short)d[index1];
				var endValue = (float)(short)d[index1 + 1];
                for (var index2 = 0; index2 < koef; ++index2)
                {
                    var baseIndex = index1 * koef;
                    var interpolated = (ushort)(short)(startValue + (endValue - startValue) * index2 / koef);
                    result[baseIndex + index2] = interpolated;
                }
            }
            return result;
        }

        public override string ToString()
        {
            return this.Name + ",v0.1";
        }

        public override string GetDescription()
        {
            var stringBuilder = new StringBuilder();
            // The channel range is inclusive: start 10 with length 100 prints "10 . 109".
            stringBuilder.AppendLine(StringExtentions.Loc("Синхронизация волн", "Num point in Wave", "Number of Points") + WaveStartChannel.ToString() + " . " + (WaveStartChannel + WaveLengthChannel - 1).ToString());
            stringBuilder.AppendLine(StringExtentions.Loc("шагмм", "step", null) + Delta.ToString() + ", " + WaveUnits);
            stringBuilder.AppendLine(StringExtentions.Loc("Начало", "Begin", "Begin") + WaveStartMks.ToString() + " . " + (WaveStartMks + WaveLengthMks).ToString() + ", " + WaveUnits);
            stringBuilder.AppendLine(StringExtentions.Loc("Отображение", "View", "View") + StartViewMks.ToString() + " . " + EndViewMks.ToString() + ", " + WaveUnits);
            stringBuilder.AppendLine(StringExtentions.Loc("Тип ВК", "Type Acoustic", "Type Acoustic") + PalettFile);
            stringBuilder.AppendLine(StringExtentions.Loc("Маркер регистрации", "Begin", "Begin") + RecordPoint.ToString("0.000") + " мкс");
            stringBuilder.AppendLine(StringExtentions.Loc("Сканерная карта", "Road", "Road") + this.Road.ToString());
            return stringBuilder.ToString();
        }
        #endregion
    }
}
