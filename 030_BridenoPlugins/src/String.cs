/*
 * Holds two sets of device settings, a work mode and a wave configuration, and turns each into an
 * integer command array and a readable label. In the work mode, the address, gain, period and
 * frequency fields are plain integers; the text getters use them as indexes into the static label
 * tables and return empty text for indexes past a table's end. Which frequency table is used
 * depends on the address. The wave configuration always packs four descriptors into its command
 * but prints only as many as its wave count.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Brideno;

namespace Brideno.Plugins
{
    public class AKC_MAK_MP_WorkMode
    {
        /// <summary>
        /// Label table used by FreqName for addresses other than 4 and 8; Freq indexes it directly,
        /// so it has 8 valid values, 0 through 7.
        /// </summary>
        public static string[] FreqNames = {
          "250.0 Гц (мат)",
          "355.680 Гц (мат)",
          "506.465 Гц (мат)",
          "720.885 Гц (мат)",
          "1025.986 Гц (мат)",
          "1460.039 Гц (мат)",
          "2078.176 Гц (мат)",
          "2956.865 Гц (мат)",

        };
        /// <summary>
        /// Label table used by FreqName when Adress is 4 or 8; it has 16 entries, so Freq values 0
        /// through 15 give a label.
        /// </summary>
        public static string[] MonNCHFreqNames =   { "400 Гц", "500 Гц", "630 Гц", "800 Гц", "1000 Гц",
        "1250 Гц", "1600 Гц", "2000 Гц", "2500 Гц", "3150 Гц", "4000 Гц", "5000 Гц", "6300 Гц",
        "8000 Гц", "10000 Гц", "12600 Гц" };

        /// <summary>
        /// Indexed by PeriodCount in PeriodName; it has 5 entries, so values 0 through 4 give a
        /// label.
        /// </summary>
        public static string[] PeriodNames = { "1   мин", "2.5 мин", "15  мин", "30  мин", "3   час" };

        private int _Adress;
        private int _KU;
        private int _KUx;
        private int _PeriodCount;
        private int _Freq;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Int32[] ToCmd()
        {
            // Packs both gain fields into one word, with KU in the low 8 bits and KUx above them,
            // e.g. KU=20, KUx=1 gives 20 | 256 = 276; a KU above 255 would spill into KUx's bits.
            return new Int32[] { Adress, KU | (KUx << 8), PeriodCount, Freq, 0 };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AKC_MAK_MP_WorkMode() { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static AKC_MAK_MP_WorkMode()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetIzlTypeName(int adr)
        {
            // Only the single-bit addresses 1, 2, 4 and 8 have names; any other value, including a
            // combination such as 3, gives an empty string.
            switch (adr)
            {
                case 1:
                    return "ИЗЛ 300-3,7";
                case 2:
                    return "ИЗЛ 660-5,0";
                case 4:
                    return "ИЗЛ 800-10";
                case 8:
                    return "ИЗЛ КВ диапахон";
                default:
                    return "";
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private String StrKU()
        {
            // Shows KU alone with one decimal place, e.g. KU=20 gives "K=20.0 dB".
            return String.Format("K={0:0.0} dB", KU, (int)Math.Pow(10, KUx));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override String ToString()
        {
            return String.Concat(GetIzlTypeName(Adress), " ", StrKU(), "  ", PeriodName, "  ", FreqName);
        }

        public int Adress
        {
            get
            {
                return _Adress;
            }
            set
            {
                _Adress = value;
            }
        }

        public int KU
        {
            get
            {
                return _KU;
            }
            set
            {
                _KU = value;
            }
        }

        public int KUx
        {
            get
            {
                return _KUx;
            }
            set
            {
                _KUx = value;
            }
        }

        public String PeriodName
        {
            get
            {
                // A PeriodCount of 5 or more gives empty text instead of an index error.
                if (PeriodCount < PeriodNames.Length)
                    return PeriodNames[PeriodCount];
                else
                    return "";
            }
        }


        public int PeriodCount
        {
            get
            {
                return _PeriodCount;
            }
            set
            {
                _PeriodCount = value;
            }
        }

        public String FreqName
        {
            get
            {
                // Addresses 8 and 4 share the 16-entry table, e.g. Adress=4, Freq=3 gives "800
                // Гц".
                if( Adress == 8)
                {
                    if (Freq < MonNCHFreqNames.Length)
                        return MonNCHFreqNames[Freq];
                    else
                        return "";
                }
                if (Adress == 4)
                {
                    if (Freq < MonNCHFreqNames.Length)
                        return MonNCHFreqNames[Freq];
                    else
                        return "";
                }

                    // Any other address uses the 8-entry table, so Adress=1 with Freq=10 gives
                    // empty text.
                    if (Freq < FreqNames.Length)
                        return FreqNames[Freq];
                    else
                        return "";
                        
               }
        }

        public int Freq
        {
            get
            {
                return _Freq;
            }
            set
            {
                _Freq = value;
            }
        }
    }

    public class AKC_MAK_MP_WavesCfg
    {
        public enum AKC_MAK_MP_WavesCfgType
        {
            [Description("Одна волна")]
            One = 1, [Description("Две волны")]
            Two = 2, [Description("Четыре волны")]
            Four = 4
        }

        private AKC_MAK_MP_WavesCfgType _WavesCfgType;
        private AKC_MAK_MP_WaveDescriptor[] _AKC_MAK_MP_WaveDescriptors;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int[] GetCmd()
        {
            int adr = 0;
            AKC_MAK_MP_WavesCfgType cnt = WavesCfgType;
            AKC_MAK_MP_WaveDescriptor[] d = AKC_MAK_MP_WaveDescriptors;
            // Only the three defined counts set an address; any other enum value leaves adr at 0.
            switch (cnt)
            {
                case AKC_MAK_MP_WavesCfgType.One:
                    adr = 0x67DC;
                    break;
                case AKC_MAK_MP_WavesCfgType.Two:
                    adr = 0x67DB;
                    break;
                case AKC_MAK_MP_WavesCfgType.Four:
                    adr = 0x67DA;
                    break;
                default:
                    break;
            }
            // All four descriptor slots are read whatever the wave count, so the array must hold
            // at least four entries.
            return new int[] { adr, 0, 4, d[0].ToInt(), d[1].ToInt(),
        d[2].ToInt(), d[3].ToInt() };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AKC_MAK_MP_WavesCfg()
        {
            // Starts with four slots at the element type's default, matching the four entries
            // GetCmd reads.
            _AKC_MAK_MP_WaveDescriptors = new AKC_MAK_MP_WaveDescriptor[4];
        }

        public AKC_MAK_MP_WavesCfgType WavesCfgType
        {
            get
            {
                return _WavesCfgType;
            }
            set
            {
                _WavesCfgType = value;
            }
        }

        public AKC_MAK_MP_WaveDescriptor[] AKC_MAK_MP_WaveDescriptors
        {
            get
            {
                return _AKC_MAK_MP_WaveDescriptors;
            }
            set
            {
                _AKC_MAK_MP_WaveDescriptors = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override String ToString()
        {
            var cnt = WavesCfgType;
            var waves = AKC_MAK_MP_WaveDescriptors;
            var str = Brideno.EnumTypeConverter.GetEnumName(WavesCfgType) + " ";
            // The enum's numeric value is the wave count, so Two prints descriptors 0 and 1 and
            // Four prints all four.
            for (var i = 0; i < (int)cnt; i++)
            {
                str += String.Format(" {0}", waves[i]);
            }
            return str;
        }

    }
}
