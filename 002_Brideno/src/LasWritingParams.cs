/*
 * Holds the options a user edits before curves are written out, as one settings object shown in a
 * property editor. Each option is a private field behind a plain get/set property with no checks
 * or side effects, so callers can set values in any order. Attributes on each property give a
 * localized display name, a PropertyOrder rank, and a converter for flags and enum choices. The
 * class carries the PropertySorter converter. The constructor fills the defaults, and any option
 * it does not assign keeps the type default: false for flags and null for the step.
 */
using Brideno;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text;
using GThreading = System.Threading.Tasks;

namespace Brideno
{
    /// <summary>
    /// Display name means "curve writing parameters". Several properties below share a
    /// PropertyOrder rank, so how tied options are ordered is left to PropertySorter.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    [GDisplayName("Параметры записи кривых")]
    public class LasWritingParams : GlobalizedObject
    {
        private bool _MakeExcelReport;

        /// <summary>
        /// Not null after construction, because the constructor fills it from a string resource.
        /// </summary>
        private string _ExcelTemplate;

        private bool _ShowLasParams;

        private bool _CopySourceData;

        private bool _CopySourceDataRD;

        private bool _MakeLIS;

        private bool _MakeGDT;

        private bool _MakeOnix;

        private bool _MakeWPI;

        private bool _MakeTAP;

        private bool _MakeARMG;

        private bool _MakeDataExcel;

        /// <summary>
        /// Starts true, so repeated values are on by default, unlike most flags here.
        /// </summary>
        private bool _RepeataValues;

        private bool _DoNotAvgValues;

        /// <summary>
        /// All three curve options start at AddCurveParam.Begin rather than the enum's default
        /// member.
        /// </summary>
        private AddCurveParam _AddTimeCurve;

        private AddCurveParam _AddMarkCurve;

        private AddCurveParam _AddSpeedCurve;

        private bool _AddRegistratorInfo;

        private bool _CompressAcoustic;

        /// <summary>
        /// Nullable, so "no step given" (null, the value after construction) stays distinct from a
        /// step of 0.
        /// </summary>
        private int? _Sk;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // Returns an empty string instead of the default type name, so showing the whole
            // object as text displays nothing.
            return "";
        }

        [PropertyOrder(10)]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GDisplayName("Создавать Excel справку")]
        public bool MakeExcelReport { [MethodImpl(MethodImplOptions.NoInlining)] get { return _MakeExcelReport; } [MethodImpl(MethodImplOptions.NoInlining)] set { _MakeExcelReport = value; } }

        /// <summary>
        /// The file picker looks under REPORT for .xls files and hides the extension. Unlike the
        /// flags, this property has no TypeConverter.
        /// </summary>
        [FileSearсh(Path = "REPORT", Ext = ".xls", ShowExt = false)]
        [GDisplayName("Шаблон Excel файла")]
        [PropertyOrder(20)]
        public string ExcelTemplate { [MethodImpl(MethodImplOptions.NoInlining)] get { return _ExcelTemplate; } [MethodImpl(MethodImplOptions.NoInlining)] set { _ExcelTemplate = value; } }

        [TypeConverter(typeof(BooleanTypeConverter))]
        [PropertyOrder(30)]
        [GDisplayName("Показывать параметры LAS")]
        public bool ShowLasParams { [MethodImpl(MethodImplOptions.NoInlining)] get { return _ShowLasParams; } [MethodImpl(MethodImplOptions.NoInlining)] set { _ShowLasParams = value; } }

        /// <summary>
        /// CopySourceData and CopySourceDataRD both use rank 35 and differ only in the bracketed
        /// source named in their display text.
        /// </summary>
        [PropertyOrder(35)]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GDisplayName("Копировать исходный материал (intrval)")]
        public bool CopySourceData { [MethodImpl(MethodImplOptions.NoInlining)] get { return _CopySourceData; } [MethodImpl(MethodImplOptions.NoInlining)] set { _CopySourceData = value; } }

        [GDisplayName("Копировать исходный материал (RD)")]
        [PropertyOrder(35)]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool CopySourceDataRD { [MethodImpl(MethodImplOptions.NoInlining)] get { return _CopySourceDataRD; } [MethodImpl(MethodImplOptions.NoInlining)] set { _CopySourceDataRD = value; } }

        /// <summary>
        /// MakeLIS and MakeOnix share rank 40, and MakeGDT and MakeWPI share rank 41, so these
        /// pairs tie when sorted.
        /// </summary>
        [PropertyOrder(40)]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GDisplayName("Создавать LIS")]
        public bool MakeLIS { [MethodImpl(MethodImplOptions.NoInlining)] get { return _MakeLIS; } [MethodImpl(MethodImplOptions.NoInlining)] set { _MakeLIS = value; } }

        [PropertyOrder(41)]
        [GDisplayName("Создавать GDT для всех кривых")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool MakeGDT { [MethodImpl(MethodImplOptions.NoInlining)] get { return _MakeGDT; } [MethodImpl(MethodImplOptions.NoInlining)] set { _MakeGDT = value; } }

        [PropertyOrder(40)]
        [GDisplayName("Создавать Onix")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool MakeOnix { [MethodImpl(MethodImplOptions.NoInlining)] get { return _MakeOnix; } [MethodImpl(MethodImplOptions.NoInlining)] set { _MakeOnix = value; } }

        [PropertyOrder(41)]
        [GDisplayName("Создавать WPI")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool MakeWPI { [MethodImpl(MethodImplOptions.NoInlining)] get { return _MakeWPI; } [MethodImpl(MethodImplOptions.NoInlining)] set { _MakeWPI = value; } }

        /// <summary>
        /// The display name keeps a trailing space inside the quotes.
        /// </summary>
        [PropertyOrder(42)]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GDisplayName("Создавать TAP ")]
        public bool MakeTAP { [MethodImpl(MethodImplOptions.NoInlining)] get { return _MakeTAP; } [MethodImpl(MethodImplOptions.NoInlining)] set { _MakeTAP = value; } }

        [PropertyOrder(43)]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GDisplayName("Создавать ARMG")]
        public bool MakeARMG { [MethodImpl(MethodImplOptions.NoInlining)] get { return _MakeARMG; } [MethodImpl(MethodImplOptions.NoInlining)] set { _MakeARMG = value; } }

        [GDisplayName("Создавать Excel c данными")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [PropertyOrder(44)]
        public bool MakeDataExcel { [MethodImpl(MethodImplOptions.NoInlining)] get { return _MakeDataExcel; } [MethodImpl(MethodImplOptions.NoInlining)] set { _MakeDataExcel = value; } }

        /// <summary>
        /// Default true. It sits at rank 50, just before DoNotAvgValues at 55.
        /// </summary>
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GDisplayName("Повторять значения")]
        [PropertyOrder(50)]
        public bool RepeataValues { [MethodImpl(MethodImplOptions.NoInlining)] get { return _RepeataValues; } [MethodImpl(MethodImplOptions.NoInlining)] set { _RepeataValues = value; } }

        [PropertyOrder(55)]
        [GDisplayName("Не усреднять значения")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool DoNotAvgValues { [MethodImpl(MethodImplOptions.NoInlining)] get { return _DoNotAvgValues; } [MethodImpl(MethodImplOptions.NoInlining)] set { _DoNotAvgValues = value; } }

        /// <summary>
        /// EnumTypeConverter is used here and on the next two curve options, because their values
        /// are AddCurveParam members rather than booleans.
        /// </summary>
        [PropertyOrder(60)]
        [GDisplayName("Добавить кривую времени")]
        [TypeConverter(typeof(EnumTypeConverter))]
        public AddCurveParam AddTimeCurve { [MethodImpl(MethodImplOptions.NoInlining)] get { return _AddTimeCurve; } [MethodImpl(MethodImplOptions.NoInlining)] set { _AddTimeCurve = value; } }

        [PropertyOrder(70)]
        [GDisplayName("Добавить кривую ММ")]
        [TypeConverter(typeof(EnumTypeConverter))]
        public AddCurveParam AddMarkCurve { [MethodImpl(MethodImplOptions.NoInlining)] get { return _AddMarkCurve; } [MethodImpl(MethodImplOptions.NoInlining)] set { _AddMarkCurve = value; } }

        [TypeConverter(typeof(EnumTypeConverter))]
        [GDisplayName("Добавить кривую скорости")]
        [PropertyOrder(80)]
        public AddCurveParam AddSpeedCurve { [MethodImpl(MethodImplOptions.NoInlining)] get { return _AddSpeedCurve; } [MethodImpl(MethodImplOptions.NoInlining)] set { _AddSpeedCurve = value; } }

        /// <summary>
        /// Ties with CompressAcoustic at rank 90. This flag starts true, and CompressAcoustic
        /// starts false.
        /// </summary>
        [PropertyOrder(90)]
        [GDisplayName("Добавить информацию о регистраторе")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool AddRegistratorInfo { [MethodImpl(MethodImplOptions.NoInlining)] get { return _AddRegistratorInfo; } [MethodImpl(MethodImplOptions.NoInlining)] set { _AddRegistratorInfo = value; } }

        [GDisplayName("Сжатие акустики")]
        [PropertyOrder(90)]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool CompressAcoustic { [MethodImpl(MethodImplOptions.NoInlining)] get { return _CompressAcoustic; } [MethodImpl(MethodImplOptions.NoInlining)] set { _CompressAcoustic = value; } }

        /// <summary>
        /// Rank 1000 sorts it after every other option. The display name gives an English text, a
        /// Russian text meaning quantization step in centimetres, and a null third argument. It has
        /// no TypeConverter.
        /// </summary>
        [PropertyOrder(1000)]
        [GDisplayName("Step, cm", "Шаг квантования, см", null)]
        public int? Sk { [MethodImpl(MethodImplOptions.NoInlining)] get { return _Sk; } [MethodImpl(MethodImplOptions.NoInlining)] set { _Sk = value; } }

        /// <summary>
        /// Only five flags and the three curve options get explicit values here. ShowLasParams,
        /// both copy flags, every other Make flag, DoNotAvgValues and CompressAcoustic stay false,
        /// and Sk stays null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LasWritingParams()
        {
            _MakeExcelReport = true;
            // The default template name comes from a lookup by numeric id, so changing it means
            // changing that resource entry, not this line.
            _ExcelTemplate = StringResources.Instance.GetString(6344);
            _RepeataValues = true;
            _AddTimeCurve = AddCurveParam.Begin;
            _AddMarkCurve = AddCurveParam.Begin;
            _AddSpeedCurve = AddCurveParam.Begin;
            _AddRegistratorInfo = true;
        }
    }
}
