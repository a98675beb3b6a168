/*
 * Serializable settings for spectrum processing: three peak finders labelled potassium, uranium
 * and thorium, a potassium-to-uranium comparison coefficient, a count of spectra to average, a
 * default dE, the crystal type and the gain. Attributes drive a property-grid editor, which groups
 * the visible settings and hides CurrentGain and Finders. The parameterless constructor leaves
 * every field at its default, so the finders are null. CreateNew is what returns a populated
 * instance with preset values.
 */
using Brideno.DevicePlugins;
using Brideno.Devices;
using Brideno.Analyzes;
using System.Windows.Forms;
using Brideno;
using System.ComponentModel;
using Brideno.Plugins;
using System.IO;
namespace Brideno.Plugins
{
    public class GKS_NPF_Config : XmlSerrializedObject
    {
        /// <summary>
        /// The constructor leaves all three finders null; CreateNew builds each one from three
        /// preset numbers.
        /// </summary>
        GKS_NPF_MaxFinder fKa, fUr, fTh;
        double KaCmpKoef, UrCmpKoef, ThCmpKoef;
        GksSourсeType tS;
        decimal defGain;
        [DisplayName("Калий")]
        [Category("Элементы")]
        public GKS_NPF_MaxFinder KaMax
        {
            get { return fKa; }
            set { fKa = value; }
        }
        [DisplayName("Уран")]
        [Category("Элементы")]
        public GKS_NPF_MaxFinder UrMax
        {
            get { return fUr; }
            set { fUr = value; }
        }
        [DisplayName("Торий")]
        [Category("Элементы")]
        public GKS_NPF_MaxFinder ThMax
        {
            get { return fTh; }
            set { fTh = value; }
        }
        [Category("Энергия")]
        [DisplayName("Коэфициент сравнения калия и урана")]
        public double KaToUrCompareKoef
        {
            get { return KaCmpKoef; }
            set { KaCmpKoef = value; }
        }
        [Category("Энергия")]
        [DisplayName("Количество спектров усреднения для интегральных кривых")]
        public double IntSumCalcAvgCount { get; set; }
        [Category("Энергия")]
        [DisplayName("dE по умолчанию, кэВ")]
        [TypeConverter(typeof(NormDoubleConverter))]
        public double DefaultDE { get; set; }
        [DisplayName("Кристалл")]
        [Category("Энергия")]
        public GksSourсeType SourсeType
        {
            get { return tS; }
            set { tS = value; }
        }
        
        [Browsable(false)]
        public decimal CurrentGain { get { return defGain; } set { defGain = value; } }
        [Browsable(false)]
        public GKS_NPF_MaxFinder[] Finders
        {
            get
            {
                return new GKS_NPF_MaxFinder[] { fKa, fUr, fTh };
            }
        }
        public GKS_NPF_Config() {}
        public override string FileFilter
        {
            get { return "Конфигурационный файл NPF|*.npfcnf"; }
        }
        public override string DefaultDir
        {
            // Resolved against the process's current working directory on each read, so the result
            // follows any later change of that directory.
            get { return System.IO.Directory.GetCurrentDirectory() + "\\configs"; }
        }
        /// <summary>
        /// Returns a separate instance filled with preset values and leaves this object untouched.
        /// </summary>
        public override XmlSerrializedObject CreateNew()
        {
            GKS_NPF_Config rv = new GKS_NPF_Config();
            rv.fKa = new GKS_NPF_MaxFinder(1480888, 120702, 29.5);
            rv.fUr = new GKS_NPF_MaxFinder(2262963, 250846, 27.7);
            rv.fTh = new GKS_NPF_MaxFinder(2883148, 264822, 25.2);
            rv.KaCmpKoef = 0.0009;
            rv.UrCmpKoef = 0.0006;
            rv.IntSumCalcAvgCount = 5;
            rv.tS = GksSourсeType.NaJ;
            rv.defGain = 2;
            rv.DefaultDE = 0.007;
            return rv;
        }

        public override string EditorCaption
        {
            get
            {
                return "Параметры конфигурации";
            }
        }
        /// <summary>
        /// The values are fixed as NaJ = 0 and CsJ = 1, so a config whose field was never set reads
        /// as NaJ.
        /// </summary>
        public enum GksSourсeType : int
        {
            NaJ = 0,
            CsJ = 1,
        }
    }
}
