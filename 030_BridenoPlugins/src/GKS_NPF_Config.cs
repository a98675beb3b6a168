/*
 * Holds the settings for finding maxima for potassium, uranium and thorium, plus a few energy
 * values and a crystal choice, in a form shown in a property editor. The attributes from
 * System.ComponentModel set the label, group and visibility of each property in that editor. The
 * constructor fills in every default, and CreateNew hands out such a default instance. Finders
 * gathers the three element finders into one array.
 */
using System.ComponentModel;
using Brideno;

namespace Brideno.Plugins
{
    public class GKS_NPF_Config : XmlSerrializedObject
    {        
        private GKS_NPF_MaxFinder _kaMax;
        private GKS_NPF_MaxFinder _urMax;
        private GKS_NPF_MaxFinder _thMax;
        private double _kaToUrCompareKoef;
        private double _intSumCalcAvgCount;
        private double _defaultDE;
        private GksSourсeType _sourсeType;
        private decimal _currentGain;

        [DisplayName("Калий")]
        [Category("Элементы")]
        public GKS_NPF_MaxFinder KaMax
        {
            get { return _kaMax; }
            set { _kaMax = value; }
        }

        [DisplayName("Уран")]
        [Category("Элементы")]
        public GKS_NPF_MaxFinder UrMax
        {
            get { return _urMax; }
            set { _urMax = value; }
        }

        [DisplayName("Торий")]
        [Category("Элементы")]
        public GKS_NPF_MaxFinder ThMax
        {
            get { return _thMax; }
            set { _thMax = value; }
        }

        [DisplayName("Коэфициент сравнения калия и урана")]
        [Category("Энергия")]
        public double KaToUrCompareKoef
        {
            get { return _kaToUrCompareKoef; }
            set { _kaToUrCompareKoef = value; }
        }

        [DisplayName("Количество спектров усреднения для интегральных кривых")]
        [Category("Энергия")]
        public double IntSumCalcAvgCount
        {
            get { return _intSumCalcAvgCount; }
            set { _intSumCalcAvgCount = value; }
        }

        [DisplayName("dE по умолчанию, кэВ")]
        [Category("Энергия")]
        [TypeConverter(typeof(NormDoubleConverter))]
        public double DefaultDE
        {
            get { return _defaultDE; }
            set { _defaultDE = value; }
        }

        /// <summary>
        /// Browsable(false) keeps this value out of the property editor, so it can only be set from
        /// code.
        /// </summary>
        [Browsable(false)]
        public decimal CurrentGain
        {
            get { return _currentGain; }
            set { _currentGain = value; }
        }

        [DisplayName("Кристалл")]
        [Category("Энергия")]
        public GksSourсeType SourсeType
        {
            get { return _sourсeType; }
            set { _sourсeType = value; }
        }

        [Browsable(false)]
        public GKS_NPF_MaxFinder[] Finders
        {
            // A new array is built on each read, in the order thorium, uranium, potassium.
            // Replacing an array slot does not change the config, but changing a finder in it
            // does, since the slots hold the same objects as the properties.
            get { return new GKS_NPF_MaxFinder[] { ThMax, UrMax, KaMax }; }
        }

        public GKS_NPF_Config()
        {

            // Each finder gets its element type and six fixed numbers here; a fresh config always
            // starts from these values.
            KaMax = new GKS_NPF_MaxFinder(GKS_NPF_ElementType.Ka, 1330.0, 1600.0, 1289.0, 1568.0, 1460.7, 6.0);
            UrMax = new GKS_NPF_MaxFinder(GKS_NPF_ElementType.Ur, 1640.0, 1920.0, 1603.0, 1938.0,  1760.0, 4.0);
            ThMax = new GKS_NPF_MaxFinder(GKS_NPF_ElementType.Th, 2490.0, 2750.0, 1939.0, 2915.0, 2620, 3.0);            
            CurrentGain = 75;
            KaToUrCompareKoef = 3.8;
            IntSumCalcAvgCount = 4.0;
            DefaultDE = 12.0;
            SourсeType = GksSourсeType.CsJ;
        }
       
        public override string FileFilter
        {
            get { return "";}
        }

        public override string DefaultDir
        {
            get { return "";}
        }

        public override XmlSerrializedObject CreateNew()
        {
            // Returns a config with the constructor defaults, not a copy of this instance's
            // current values.
            return new GKS_NPF_Config();
        }

        public override string EditorCaption
        {
            get { return "";}
        }

        public enum GksSourсeType
        {
            NaJ,
            CsJ,
            Mixture
        }
    }
}
