/*
 * Holds one set of parameters that is edited through a property grid and turned into numbered
 * address and value pairs. Frequencies in hertz become step counts of 97.65625 Hz, voltages become
 * an inverse coefficient clamped to a byte range, and enum choices are sent as their integer
 * values. GetCmds reads the converted properties in a fixed order. The constructor sets the
 * defaults, and CreateNew supplies a fresh instance of the same type to the serializable base.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using IGN43Lib;

namespace Brideno.Plugins
{
    public partial class Zas_TSH_Cmd
    {
        int adr, val;
        /// <summary>
        /// Pairs a command address with the value to write there.
        /// </summary>
        public Zas_TSH_Cmd(int adr, int val) { this.adr = adr; this.val = val; }
        public int Adr { get => adr; set { adr = value; } }
        public int Val { get => val; set { val = value; } }
        public override string ToString() => Adr + ", " + Val;
    }

    public class Zas_TSH_OPV_Params : XmlSerrializedObject
    {
        int start; int end;
        double amplSI; double amplMan;
        ManSpeed manSpeed;
        BasVar bas;
        DsiVar dsi;

        [TypeConverter(typeof(LimitedInt32Converter))]
        [Limiter(Min = 98, Max = 99902)]
        [GDisplayName("Начальная полоса, Гц")]
        public int Start { get => start; set { start = value; } }

        [Browsable(false)]
        public int StartInt
        {
            get
            {
                // Start is divided by the step width. For example, 5000 Hz gives 51.2, which
                // rounds to 51. A value of 1 Hz rounds to 0 and is raised to 1, so the start step
                // is at least 1.
                int rs = (int)Math.Round(Start / 97.65625);
                if (rs == 0) rs = 1;
                return rs;
            }
        }

        [TypeConverter(typeof(LimitedInt32Converter))]
        [Limiter(Min = 98, Max = 99902)]
        [GDisplayName("Конечная полоса, Гц")]
        public int End { get => end; set { end = value; } }

        [Browsable(false)]
        public int EndInt => (int)Math.Round(End / 97.65625);

        [TypeConverter(typeof(LimitedDoubleConverter))]
        [Limiter(Min = 0.5, Max = 9.14)]
        [GDisplayName("Амплитуда СИ, В")]
        public double AmplSI { get => amplSI; set { amplSI = value; } }

        [TypeConverter(typeof(LimitedDoubleConverter))]
        [Limiter(Min = 0.5, Max = 7.11)]
        [GDisplayName("Амплитуда манчестера, В")]
        public double AmplMan { get => amplMan; set { amplMan = value; } }

        int MakeCoef(double amp, int min)
        {
            // The coefficient is inversely proportional to the amplitude. For example, 6 V gives
            // 21.33, which rounds to 21. An amplitude of 0.5 V gives 256, which is clamped to 255.
            // The lower limit comes from the caller: 14 for AmplSICode and 18 for AmplManCode.
            int rs = (int)Math.Round(128.0 / amp);
            if (rs > 255) rs = 255;
            if (rs < min) rs = min;
            return rs;
        }

        [Browsable(false)]
        public int AmplSICode => MakeCoef(AmplSI, 14);

        [Browsable(false)]
        public int AmplManCode => MakeCoef(AmplMan, 18);

        [TypeConverter(typeof(EnumTypeConverter))]
        [GDisplayName("Скорость манчестера")]
        public ManSpeed ManSpeed { get => manSpeed; set { manSpeed = value; } }

        [Browsable(false)]
        public int ManSpeedVal => (int)ManSpeed;

        [TypeConverter(typeof(EnumTypeConverter))]
        [GDisplayName("БАС")]
        public BasVar BAS { get => bas; set { bas = value; } }

        [TypeConverter(typeof(EnumTypeConverter))]
        [GDisplayName("ДСИ")]
        public DsiVar DSI { get => dsi; set { dsi = value; } }

        /// <summary>
        /// The pairs are emitted in the order 11, 12, 4, 3, 9, 10, 1, so the speed value is always
        /// last.
        /// </summary>
        public Zas_TSH_Cmd[] GetCmds() => (new List<Zas_TSH_Cmd>() {
            new Zas_TSH_Cmd(11, StartInt),
            new Zas_TSH_Cmd(12, EndInt),
            new Zas_TSH_Cmd(4, AmplSICode),
            new Zas_TSH_Cmd(3, AmplManCode),
            new Zas_TSH_Cmd(9, (int)BAS),
            new Zas_TSH_Cmd(10, (int)DSI),
            new Zas_TSH_Cmd(1, ManSpeedVal)
        }).ToArray();

        public override XmlSerrializedObject CreateNew() => new Zas_TSH_OPV_Params();

        public Zas_TSH_OPV_Params() : base()
        {
            // A start of 1 Hz maps to step 1 through the floor in StartInt.
            Start = 1;
            End = 5000;
            AmplSI = AmplMan = 6;
            BAS = BasVar.M100;
            DSI = DsiVar.M20;
        }
    }
}
