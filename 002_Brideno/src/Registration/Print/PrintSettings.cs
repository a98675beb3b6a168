/*
 * Holds the print options as a settings object. The properties carry display names, ordering
 * values and type converters, and the class-level PropertySorter converter uses these to arrange
 * the properties for presentation. The constructor and field initializers set the defaults. Each
 * accessor reads or writes its backing field directly, with no checks or change notification.
 */
using System.ComponentModel;

namespace Brideno.Registration.Print
{
    /// <summary>
    /// Properties with PropertyOrder run from 10 to 80. Logo, Scales and ResolutionCorrect have no
    /// order value.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public class PrintSettings : GlobalizedObject
    {
        /// <summary>
        /// Four print flags start on and ResolutionCorrect starts at 1000. The top, bottom and
        /// right margins keep the decimal default of 0.
        /// </summary>
        public PrintSettings()
        {
            this.InsertHeadTable = true;
            this.InsertWellInfo = true;
            this.MonoMode = true;
            this.DoubleWidth = true;
            // Going by its display name, the unit is millimetres per metre of depth, so the
            // default is 1000 mm for each metre.
            this.ResolutionCorrect = 1000;
        }

        private string logo;
        /// <summary>
        /// The FileSearсh attribute gives this string a Path of "Logo" with extensions shown. The
        /// value itself is stored as given, and null is allowed.
        /// </summary>
        [GDisplayName("Логотип")]
        [FileSearсh(Path = "Logo", ShowExt = true)]
        public string Logo
        {
            get { return logo; }
            set
            {
                logo = value;
            }
        }

        private string scales;
        [GDisplayName("Масштабы")]
        public string Scales
        {
            get { return scales; }
            set
            {
                scales = value;
            }
        }

        /// <summary>
        /// Margins are decimal centimetres. The setters accept any value, including negative ones.
        /// </summary>
        private decimal topMarginCm;
        [GDisplayName("Отступ сверху, см")]
        [PropertyOrder(10)]
        public decimal TopMarginCm
        {
            get { return topMarginCm; }
            set
            {
                topMarginCm = value;
            }
        }

        private decimal bottomMarginCm;
        [GDisplayName("Отступ снизу, см")]
        [PropertyOrder(20)]
        public decimal BottomMarginCm
        {
            get { return bottomMarginCm; }
            set
            {
                bottomMarginCm = value;
            }
        }

        /// <summary>
        /// The field initializer runs before the constructor body, so a new instance has a left
        /// margin of 0.5 cm.
        /// </summary>
        private decimal leftMarginCm = 0.5M;
        [GDisplayName("Отступ слева, см")]
        [PropertyOrder(30)]
        public decimal LeftMarginCm
        {
            get { return leftMarginCm; }
            set
            {
                leftMarginCm = value;
            }
        }

        private decimal rightMarginCm;
        [GDisplayName("Отступ справа, см")]
        [PropertyOrder(40)]
        public decimal RightMarginCm
        {
            get { return rightMarginCm; }
            set
            {
                rightMarginCm = value;
            }
        }

        private bool insertHeadTable;
        [GDisplayName("Печатать таблицу")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [PropertyOrder(60)]
        public bool InsertHeadTable
        {
            get { return insertHeadTable; }
            set
            {
                insertHeadTable = value;
            }
        }

        /// <summary>
        /// This property shares order value 60 with InsertHeadTable.
        /// </summary>
        private bool insertWellInfo;
        [GDisplayName("Печатать информацию о скважине")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [PropertyOrder(60)]
        public bool InsertWellInfo
        {
            get { return insertWellInfo; }
            set
            {
                insertWellInfo = value;
            }
        }

        private bool monoMode;
        /// <summary>
        /// This name is given in English and Russian, with a third argument of null.
        /// </summary>
        [GDisplayName("Monochrome mode", "Монохромный режим", null)]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [PropertyOrder(70)]
        public bool MonoMode
        {
            get { return monoMode; }
            set
            {
                monoMode = value;
            }
        }

        private bool doubleWidth;
        [GDisplayName("Увеличивать толщину кривых")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [PropertyOrder(80)]
        public bool DoubleWidth
        {
            get { return doubleWidth; }
            set
            {
                doubleWidth = value;
            }
        }

        /// <summary>
        /// Any int is stored as given, including zero or a negative value.
        /// </summary>
        private int _resolutionCorrect;
        [GDisplayName("Resolution Correction (mm for one metre of depth)", "Коррекция разрешения (мм на 1 м глубины)", null)]
        public int ResolutionCorrect
        {
            get { return _resolutionCorrect; }
            set
            {
                _resolutionCorrect = value;
            }
        }
    }
}
