/*
 * Editable view of five settings: the constructor copies them from a Zas_TSH_OPV_Params, and
 * ToZas_TSH_OPV_Params copies them back into one. The attributes give each property a display name
 * and a type converter, and the two voltages also get a range.
 */
using System.ComponentModel;
using System.Windows.Forms;


namespace Brideno.Plugins
{
    public class Zas_42_Params
    {
        public Zas_42_Params(Zas_TSH_OPV_Params prms)
        {
            AmplSI = prms.AmplSI;
            AmplMan = prms.AmplMan;
            ManSpeed = prms.ManSpeed;
            BAS = prms.BAS;
            DSI = prms.DSI;
        }

        /// <summary>
        /// Overwrites all five values in prms with this object's values.
        /// </summary>
        public void ToZas_TSH_OPV_Params(Zas_TSH_OPV_Params prms)
        {
            prms.AmplSI = AmplSI;
            prms.AmplMan = AmplMan;
            prms.ManSpeed = ManSpeed;
            prms.BAS = BAS;
            prms.DSI = DSI;
        }

        /// <summary>
        /// The constructor replaces the initial 6.0 with prms.AmplSI; the limiter allows 0.5 to
        /// 9.14 V.
        /// </summary>
        [GDisplayName("Амплитуда СИ, В")]
        [TypeConverter(typeof(LimitedDoubleConverter))]
        [Limiter(Min = 0.5, Max = 9.14)]
        public double AmplSI
        {
            get;
            set;
        } = 6.0;

        /// <summary>
        /// The constructor also replaces this initial value; the upper limit here is 7.11 V.
        /// </summary>
        [GDisplayName("Амплитуда манчестера, В")]
        [TypeConverter(typeof(LimitedDoubleConverter))]
        [Limiter(Min = 0.5, Max = 7.11)]
        public double AmplMan
        {
            get;
            set;
        } = 6.0;
        
        [GDisplayName("Скорость манчестера")]
        [TypeConverter(typeof(EnumTypeConverter))]
        public ManSpeed ManSpeed
        {
            get;
            set;
        }

        [GDisplayName("БАС")]
        [TypeConverter(typeof(EnumTypeConverter))]
        public BasVar BAS
        {
            get;
            set;
        } = BasVar.M100;

        [GDisplayName("ДСИ")]
        [TypeConverter(typeof(EnumTypeConverter))]
        public DsiVar DSI
        {
            get;
            set;
        } = DsiVar.M20;
    }
}
