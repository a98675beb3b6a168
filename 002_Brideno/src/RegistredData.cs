/*
 * Turns one registered frame (RegData) into named values: scalar channels in Chanels, raw acoustic
 * arrays in AcData and float arrays in FloatArray. The main constructor first copies fixed
 * readings, then decodes each configured channel either through a device macro or through
 * ExtractValue, which picks a word from block A or B by its source string and applies a hex bit
 * mask, an optional shift and a signed or unsigned reading. Spectrum sums on the planshet are
 * updated for every frame, but acoustic and spectrum arrays are added only when the frame has new
 * data and a planshet is given. Exceptions while calculating a curve or spectrum are recorded on
 * that object and do not stop construction.
 */
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Brideno
{
    /*
         * Представляет информацию о регистрации в период анализа данных
    Включает в себя информацию о сигналах акустики, каналах. а также следит за обновлением данных
         */

    [Serializable]
    public class RegistredData
    {

        /*
         * Представляет информацию о регистрации в период анализа данных
        Включает в себя информацию о сигналах акустики, каналах. а также следит за обновлением данных
         */

        private enum DataBlock
        {
            /// <summary>
            /// A and B select the ka or kb word array in ExtractValue; AB, parsed from a 'c'
            /// source, makes ExtractValue return NaN.
            /// </summary>
            A,
            B,
            AB
        }

        private DateTime _Time;
        private double _Speed;
        private bool _HasNewData;
        /// <summary>
        /// Neither constructor sets this field; the AcData property creates the dictionary whenever
        /// it is read while null.
        /// </summary>
        private Dictionary<string, UInt16[]> _AcData;
        private Dictionary<string, float[]> _FloatArray;
        private Dictionary<string, double> _Chanels;
        private int _DepthCM;
        private MMark _MM;

        /// <summary>
        /// Creates empty channel and float-array dictionaries and leaves every other field at its
        /// default.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RegistredData()
        {
            _FloatArray = new Dictionary<string, float[]>();
            _Chanels = new Dictionary<string, double>();
        }

        /// <summary>
        /// Fixed readings go in first because channel macros receive Chanels as it stands and can
        /// only see values added before them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RegistredData(RegData rd, PriborConfig cfg, Planshet plt)
        {
            _FloatArray = new Dictionary<string, float[]>();
            _Chanels = new Dictionary<string, double>();
            HasNewData = rd.HasNewData;
            Time = rd.Time;
            Speed = rd.Speed;
            _MM = rd.Mark.CloneXml() as MMark;
            DepthCM = rd.DepthCM;
            Chanels["I"] = rd.I;
            Chanels["U"] = rd.U;
            Chanels.Add("Depth_Meter", rd.Depth_M);
            Chanels.Add("Depth_cm", rd.DepthCM);
            Chanels.Add("TrueDepth_Meter", rd.TrueDepth / 100d);
            Chanels.Add("Speed", Math.Abs(rd.Speed));
            // The key becomes "time" and holds the frame time as an OLE Automation date.
            Chanels.Add("Time".ToLower(), rd.Time.ToOADate());
            Chanels.Add("Nabeg", rd.Nabeg);
            Chanels.Add("Znak", rd.Mark.Code);
            // Up to eight words of DataA are copied as CashChannel1..CashChannel8, read as signed
            // 16-bit, so 0xFFFF is stored as -1; a shorter DataA gives fewer entries.
            for (int i = 0; i < 8; i++)
            {
                if (i < rd.DataA.Length)
                {
                    Chanels["CashChannel" + (i + 1).ToString()] = ((short)rd.DataA[i]);
                }
            }

            ChanelInfoCollection cis = new ChanelInfoCollection();
            cis.AddRange(cfg.Chanels);
            // Common channels are decoded after the device channels and are stored by lower-case
            // name through the indexer, so a common channel with the same name overwrites the
            // device value unless its result is NaN.
            cis.AddRange(CommonCurvesExtentions.Current.Channels);
            foreach (ChanelInfo item in cis)
            {

                double chnval = Getvalue(cfg, item, rd, Chanels);
                if (!double.IsNaN(chnval))
                {
                    Chanels[item.ChanelName.ToLower()] = chnval;
                }

            }

            // Spectrum sums are updated for every frame, before the new-data check below.
            if (plt != null)
            {
                foreach (var spec in plt.Spectrs)
                {
                    spec.UpdateSumSpecs(rd);
                }

            }

            // Everything below needs a frame with new data and a planshet.
            if (!rd.HasNewData) return;
            if (plt == null) return;

            foreach (var item in plt.Curves)
            {
                if ((item is Acoustic)==false) continue;
                try
                {
                    Acoustic ac = (item as Acoustic);
                    // The gain check receives this partly built object, whose Chanels are already
                    // filled.
                    if (ac.CheckGainCondition(this))
                    {
                        // Add throws on a repeated curve name; the catch below records that on the
                        // curve as a calculation error.
                        AcData.Add(item.Name, ac.GetUInt16Array(rd));
                    }
                    if (ac.ValueType == ArrayValueType.FourBytesLoHi || ac.ValueType == ArrayValueType.Float)
                    {
                        FloatArray.Add(item.Name + "_float", ac.GetFloatArray(rd));
                    }
                }
                catch (Exception ex)
                {
                    item.ErrorWhileCalculating = true;
                    item.AddError("Рассчет выдал исключение:" + ex.Message);
                }
            }

            foreach (var spec in plt.Spectrs)
            {
                try
                {
                    // A leading ':' is removed, so ":Sum" saves the integral as channel "Sum"; the
                    // loop runs at most once, so it acts as an if that skips empty names and names
                    // already present.
                    string name = spec.IntegralSaveCh.Trim().TrimStart(':');
                    while (name.Length > 0)
                    {
                        if (!Chanels.ContainsKey(name))
                        {
                            Chanels.Add(name, spec.GetFloatArray(rd).Sum());
                        }
                        break;
                    }

                    FloatArray.Add(spec.Name, spec.GetFloatArray(rd));

                }
                catch (Exception ex)
                {
                    spec.ErrorWhileCalculating = true;
                    spec.AddError("Рассчет выдал исключение:" + ex.Message);
                }
            }

        }

        public Dictionary<string, UInt16[]> AcData
        {
            get
            {
                // Created on demand, so callers always get a dictionary, even from the
                // parameterless constructor.
                if (_AcData == null) _AcData = new Dictionary<string, UInt16[]>();
                return _AcData;
            }
            set => _AcData = value;
        }

        public Dictionary<string, float[]> FloatArray { get => _FloatArray; set => _FloatArray = value; }
        public Dictionary<string, double> Chanels { get => _Chanels; set => _Chanels = value; }
        /// <summary>
        /// A device setting as the frame reports it among its channels; 0 when the frame has no such channel.
        /// </summary>
        public decimal GetUserSettingDecimal(string key) => Chanels != null && Chanels.TryGetValue(key, out double v) ? (decimal)v : 0M;

        public decimal DepthM
        {
            // Setting 12.345 m stores 1234 cm, because the decimal-to-int cast truncates toward
            // zero.
            get => DepthCM / 100m;
            set
            {
                DepthCM = (int)(value * 100m);
            }
        }

        public int DepthCM
        {
            get => _DepthCM; 
            set
            {
                if (_DepthCM == value) return;
                _DepthCM = value;
            }
        }

        public MMark MM
        {
            get => _MM; 
            set
            {
                if (_MM == value) return;
                _MM = value;
            }
        }

        public DateTime Time
        {
            get
            {
                return _Time;
            }

            set
            {
                _Time = value;
            }
        }

        public double Speed
        {
            get
            {
                return _Speed;
            }

            set
            {
                _Speed = value;
            }
        }

        public bool HasNewData { get => _HasNewData; set {
                if(_HasNewData == value) return;
                _HasNewData = value;
            } }

        /// <summary>
        /// Lower-cases the source and trims 'k' from both ends, then reads the first character:
        /// "ka3" gives "a3" and block A, 'b' gives B, 'c' gives AB; an empty result or any other
        /// letter throws ArgumentException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static DataBlock GetChanel(string source)
        {
            string trimmed = source.ToLower().Trim('k');
            if (trimmed.Length < 1)
            {
                throw new ArgumentException("Невозможно распознать источник данных:" + source);
            }
            switch (trimmed[0])
            {
                case 'a':
                    return DataBlock.A;
                case 'b':
                    return DataBlock.B;
                case 'c':
                    return DataBlock.AB;
                default:
                    throw new ArgumentException("Невозможно распознать источник данных:" + source);
            }
        }

        /// <summary>
        /// Trims 'k', 'a', 'b' and 'c' from both ends and parses the rest as a 1-based word number,
        /// returning it 0-based: "kb10" gives 9. Text that is not a number throws
        /// ArgumentException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static int GetChanelNum(string source)
        {
            int res = 0;
            if (int.TryParse(source.ToLower().Trim('k', 'a', 'b', 'c'), out res))
            {
                return res - 1;
            }
            throw new ArgumentException("Невозможно распознать источник данных:" + source);
        }

		/// <summary>
		/// Macro channels are computed by the device configuration from both word blocks and the
		/// channels already collected; all others are decoded from their source and mask.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static double Getvalue(PriborConfig cfg, ChanelInfo ch, RegData rd, Dictionary<string, double> channels)
        {
            if (ch.NeedExtractMacro)
            {
                return cfg.ExtractChannelMacro(ch.ChanelName, rd.DataA, rd.DataB, rd.HasNewData, channels);
            }
            return ExtractValue(ch, rd.DataA, rd.DataB, rd.HasNewData);
        }


        /// <summary>
        /// The source is parsed before the try block, so a malformed source throws to the caller,
        /// while an exception in the masked read becomes NaN. An empty source, an index beyond the
        /// array, block AB, or block B without new data also give NaN.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double ExtractValue(ChanelInfo ch, UInt16[] ka, UInt16[] kb, bool newData)
        {
            DataBlock b = DataBlock.B;
            if (ch.ChanelSource.Trim().Length > 0)
            {
                int a = GetChanelNum(ch.ChanelSource);
                b = GetChanel(ch.ChanelSource);

                try
                {
                    switch (b)
                    {
                        case DataBlock.A:
                            if (a < ka.Length)
                            {
                                return ExtractValue(ka, a, ch);
                            }
                            break;
                        case DataBlock.B:
                            if (newData)
                                if (a < kb.Length)
                                {
                                    return ExtractValue(kb, a, ch);
                                }
                            break;
                        default:
                            return double.NaN;
                    }
                }
                catch { }
            }

            return double.NaN;
        }

        /// <summary>
        /// Raises the mask-error ArgumentException that carries the whole mask text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ThrowErrorMaskException(string mask)
        {
            throw new ArgumentException("Ошибка маски:" + mask);
        }

        /// <summary>
        /// Worked example: mask "FF00&gt;&gt;8" with word 0xAB12 masks to 0xAB00 and shifts to
        /// 0xAB, i.e. 171; the mask is wider than 255, so the result is read as 16-bit. Mask "FF"
        /// with signed reading turns 0x00F0 into -16.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double ExtractValue(UInt16[] data, int num, ChanelInfo ch)
        {
            string mask = ch.Mask;

            if (mask == null) throw new ArgumentException("Отсутсвует маска");
            if (mask.Length == 0) throw new ArgumentException("Отсутсвует маска");

            long val = data[num];

            int ibin = mask.IndexOf("<<");
            int ihex = mask.IndexOf(">>");

            // The text before a shift ('<<n', '>>n') or an option (':hex') is read as the
            // hexadecimal mask, with or without "0x". A mask with nothing there, or with text that
            // is not hex, raises an ArgumentException.
            string[] items = mask.Split(new char[] { '<', '>', ':' }, StringSplitOptions.RemoveEmptyEntries);
            long maskValue = 0;
            if (items.Length == 0)
            {
                ThrowErrorMaskException(mask);
            }
            string p = items[0].Trim();
            try
            {
                maskValue = Convert.ToInt64(p, 16);
            }
            catch
            {
                ThrowErrorMaskException(mask);
            }

            string[] options = mask.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
            // ":hex" is only honoured as the second ':' part, for example "FFFFFFFF:hex".
            bool isHex = (options.Length > 1 && options[1].Trim().ToLower() == "hex");

            // A mask wider than 16 bits joins this word with the next one when it exists: with
            // words 0x1234 and 0x0001, ":hex" puts the next word high and gives 0x00011234,
            // otherwise this word is high and the result is 0x12340001. If num is the last index
            // only one word is used.
            if (maskValue > 65535 && data.Length > num + 1)
            {
                if (isHex)
                {
                    val = data[num + 1] << 16 | data[num] & 65535;
                }
                else
                {
                    val = data[num] << 16 | data[num + 1] & 65535;
                }
            }

            int size = 1;
            // The result width follows the mask value: up to 0xFF is one byte, up to 0xFFFF two
            // bytes, anything larger four bytes.
            if (maskValue > 255) size = 2;
            if (maskValue > 65535) size = 4;
            val &= maskValue;

            // The shift count follows '<<' or '>>' and ends at a ':' option, if there is one.
            // With '<<' the masked value is shifted left, and with '>>' it is shifted right. A
            // marker at index 0 is ignored, so no shift is applied.
            int mcp = Math.Max(ibin, ihex);
            if (mcp > 0)
            {
                int shift = 0;
                // For "FF00>>8" the marker is at 4, so the text ">>8" is taken and trimmed to "8";
                // with a ':' after the marker the text stops there.
                int length = mask.Length - mcp;
                int iex = mask.IndexOf(':');
                if (iex > mcp)
                {
                    length = iex - mcp;
                }
                if (!int.TryParse(mask.Substring(mcp, length).Trim('<', '>', ' '), out shift))
                {
                    ThrowErrorMaskException(mask);
                }
                // If both markers appear, a '<<' at a positive index decides the direction.
                if (ibin > 0)
                {
                    val <<= shift;
                }
                else
                {
                    val >>= shift;
                }
            }

            // A left shift of a mask wider than one byte can move bits past 16, so the result is
            // read as 32-bit.
            if (maskValue > 255 && ibin > 0) size = 4;

            ChannelInterpretationType ct = ch.InterpretationType;
            switch (size)
            {
                case 1:
                    return SetSingn8((Byte)val, ct);
                case 2:
                    return SetSingn16((ushort)val, ct);
                case 4:
                    return SetSingn32((int)val, ct);
                default:
                    return SetSingn16((Byte)val, ct);
            }

        }

        /// <summary>
        /// Keeps the low 16 bits of the int and reads them through the ushort overload.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double SetSingn16(int val, ChannelInterpretationType t)
        {
            return SetSingn16((ushort)val, t);
        }

        /// <summary>
        /// Signed reading treats the bits as two's complement, so 0xFFFF gives -1; Unsigned and any
        /// other type give 65535.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double SetSingn16(ushort val, ChannelInterpretationType t)
        {
            switch (t)
            {
                case ChannelInterpretationType.Signed:
                    {
                        return (Int16)val;
                    }
                case ChannelInterpretationType.Unsigned:
                    {
                        return val;
                    }

                default:
                    return val;

            }
        }


        /// <summary>
        /// Signed reading turns 0x80 into -128; Unsigned and any other type give 128.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double SetSingn8(Byte val, ChannelInterpretationType t)
        {
            switch (t)
            {
                case ChannelInterpretationType.Signed:
                    {

                        return (SByte)val;
                    }
                case ChannelInterpretationType.Unsigned:
                    {
                        return val;
                    }

                default:
                    return val;

            }
        }

        /// <summary>
        /// Unsigned reading reinterprets the bits, so -1 gives 4294967295; Signed and any other
        /// type keep the int value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double SetSingn32(int val, ChannelInterpretationType t)
        {
            switch (t)
            {
                case ChannelInterpretationType.Signed:
                    {
                        return val;
                    }
                case ChannelInterpretationType.Unsigned:
                    {
                        return (uint)val;
                    }
                default:
                    return val;
            }

        }

    }
}
