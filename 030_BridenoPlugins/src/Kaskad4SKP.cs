/*
 * Computes calibrated per-detector energy channels for a four-detector instrument on top of
 * KaskadDllBase. Activate sets a default class name, lets the base process the arguments, then
 * reads optional cls and offset values from ArgParams. ChannelsCalculated runs only when
 * m_new_koeff is set. It reads eight 12-bit words from raw.DataB starting at m_offset. For each
 * present Mnem_1 to Mnem_4 channel it writes a linear calibration result into two output channels.
 */
using System;
using System.Runtime.InteropServices;
using Brideno;
using System.Xml.Schema;
using Brideno.Registration;

namespace Brideno.Plugins
{
    /// <summary>
    ///  ласс, реализующий вычислени€ дл€ измерител€ —  ѕ
    /// </summary>
    public class Kaskad4SKP : KaskadDllBase
    {
        private float[] m_energy = new float[1024]; // энергетическа€ шкала
        /// <summary>
        /// Row d holds the slope [d,0] and intercept [d,1] for detector d+1.
        /// </summary>
        private float[,] m_koeff = new float[4, 2]; // калибровочные коэффициенты из модуля SetWORK!!!!
        private bool m_new_koeff = false;
        /// <summary>
        /// Index in raw.DataB of the first of the eight words read in ChannelsCalculated; the
        /// offset argument can replace it.
        /// </summary>
        private int m_offset = 8849;
        [DllImport("CalcRAD.dll", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I4)]
        extern unsafe static private int CalcClbKoef([MarshalAs(UnmanagedType.LPStr)] string cls_name, [MarshalAs(UnmanagedType.I4)] int DetNumber, float* Energy);
        [DllImport("CalcRAD.dll", CallingConvention = CallingConvention.Cdecl)]
        extern unsafe static private void CalcFrame([MarshalAs(UnmanagedType.LPStr)] string cls_name, ushort* data_V, float* data_E, float* Maybe_MUST_BE_1);

        [DllImport("msvcr70.dll",
        CallingConvention = CallingConvention.Cdecl)]
        public static extern int _controlfp(
            int value, // передаем новые значени€ управл€ющих флагов
            uint mask // определ€ем флаги подлежащие изменению
            );

        /// <summary>
        /// јктиваци€ плагина
        /// </summary>
        /// <param name="argument">Ќазвание модул€</param>
        /// <param name="plt">—писок приборов, проиндексированный по порту</param>
        public override void Activate(string argument, Registration.Planshet plt, PriborConfig cfg)
        {
            ClsName = "Kaskad4SKP";
            base.Activate(argument, plt, cfg);

            // Only a value ending in "cls" in any letter case replaces the name; it is trimmed but
            // keeps its case.
            if (ArgParams.ContainsKey("cls") && ArgParams["cls"].ToLower().EndsWith("cls"))
                ClsName = ArgParams["cls"].Trim();

            if (ArgParams.ContainsKey("offset"))
            {
                int end;
                // An offset that does not parse leaves the previous value, 8849 by default.
                if (int.TryParse(ArgParams["offset"], out end))
                    m_offset = end;
            }
        }

        public override int ToolAdress
        {
            get
            {
                return 0x1000;
            }
        }
        unsafe public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            if (m_new_koeff)
            {
                ushort[] values = new ushort[8];
                //дл€ случа€ с 8 зар€ми
                for (int i = 0; i < values.Length; i++)
                {
                    int offset = i + m_offset;
                    // Words past the end of DataB stay zero; the mask keeps the low 12 bits, so
                    // 0xF123 becomes 0x123.
                    if (offset < raw.DataB.Length)
                        values[i] = (ushort)(raw.DataB[offset] & 0xFFF);
                }
                for (int d = 0; d < 4; d++)
                {
                    // добавл€ем энергию дл€ каждого доз. детектора
                    int i = d + 1;
                    string name = "Mnem_" + i;
                    if (data.Chanels.ContainsKey(name))
                    {
                        double co_E = data.Chanels[name];
                        // Example: slope 2, intercept 1 and Mnem_1 = 10 give 21.
                        double EE = m_koeff[d, 0] * co_E + m_koeff[d, 1];
                        // Power_Mode_n and Energy_Mode_n receive the same value.
                        Utils.Set(data.Chanels, "Power_Mode_" + i, EE);
                        Utils.Set(data.Chanels, "Energy_Mode_" + i, EE);
                    }

                }
            }
        }

        public Kaskad4SKP()
        {
        }

    }
}
