using Brideno.Chart;
using System.ComponentModel;

namespace Brideno.Registration.Print
{
    /// <summary>
    /// Содержит в себе настройки печати диаграмм
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public class PrintSettings : GlobalizedObject
    {
        /// <summary>
        /// None of these fields is validated here. Margins, scales and corrections are stored
        /// exactly as given, including negative or empty values.
        /// </summary>
        private string logo;
        private string scales;
        private decimal topMarginCm;
        private decimal bottomMarginCm;
        private decimal leftMarginCm;
        private decimal rightMarginCm;
        private bool insertHeadTable;
        private bool insertWellInfo;
        private bool monoMode;
        private bool doubleWidth;
        private int resolutionCorrect;
        /// <summary>
        /// Default constructor
        /// </summary>
        public PrintSettings()
        {
        }

        /// <summary>
        /// Путь к файлу с логотипом
        /// </summary>
        [Editor(typeof(SelectFileTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [FileSearсh(Path = "Logo", ShowExt = true)]
        [GDisplayName("Логотип")]
        public string Logo
        {
            get { return logo; }
            // The path is chosen through the file editor. The file's existence is not checked when
            // the path is set.
            set { logo = value; }
        }

        /// <summary>
        /// Масштабы печати. Отдельный масштаб для каждого заполненного архива. пример - 1:100|1:200|1:100|1:200
        /// </summary>
        [GDisplayName("Масштабы")]
        public string Scales
        {
            // The string is stored unparsed, with one scale per filled archive separated by '|'.
            // The number of entries should match the number of filled archives.
            get { return scales; }
            set { scales = value; }
        }

        /// <summary>
        /// Смещение области печати от верхнего края листа, в сантиметрах
        /// </summary>
        [PropertyOrder(10)]
        [GDisplayName("Отступ сверху, см")]
        public decimal TopMarginCm
        {
            // The margin is in centimetres as a decimal, for example 1.5. Negative values are not
            // rejected here.
            get { return topMarginCm; }
            set { topMarginCm = value; }
        }
        /// <summary>
        /// Смещение области печати от нижнего края листа, в сантиметрах
        /// </summary>
        [GDisplayName("Отступ снизу, см")]
        [PropertyOrder(20)]
        public decimal BottomMarginCm
        {
            get { return bottomMarginCm; }
            set { bottomMarginCm = value; }
        }
        /// <summary>
        /// Смещение области печати от левого края листа, в сантиметрах
        /// </summary>
        [PropertyOrder(30)]
        [GDisplayName("Отступ слева, см")]
        public decimal LeftMarginCm
        {
            get { return leftMarginCm; }
            set { leftMarginCm = value; }
        }
        /// <summary>
        /// Смещение области печати от правого края листа, в сантиметрах
        /// </summary>
        [GDisplayName("Отступ справа, см")]
        [PropertyOrder(40)]
        public decimal RightMarginCm
        {
            get { return rightMarginCm; }
            set { rightMarginCm = value; }
        }

        /// <summary>
        /// Если true, то таблица, содержащая в себе сведения о заказчике и т.д., будет напечатана в начале диаграммы
        /// </summary>
        [GDisplayName("Печатать таблицу")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [PropertyOrder(60)]
        public bool InsertHeadTable
        {
            // InsertHeadTable and InsertWellInfo share PropertyOrder 60, so their relative order
            // is not fixed by this attribute.
            get { return insertHeadTable; }
            set { insertHeadTable = value; }
        }
        /// <summary>
        /// Если true , то информация, содержащая в себе сведения о скважине, будет напечатана под диаграммой
        /// </summary>
        [GDisplayName("Печатать информацию о скважине")]
        [PropertyOrder(60)]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool InsertWellInfo
        {
            get { return insertWellInfo; }
            set { insertWellInfo = value; }
        }
        /// <summary>
        /// Если этот параметр = true, то все данные будут печататься одним цветом
        /// </summary>
        [PropertyOrder(70)]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GDisplayName("Monochrome mode", "Монохромный режим")]
        public bool MonoMode
        {
            // When this is true, everything is printed in one colour.
            get { return monoMode; }
            set { monoMode = value; }
        }

        /// <summary>
        ///  Если этот парметр равен true, то решение печати будет удвоенным. Таким образом, изображение станет "толще", но при этом обе плотности печати перекинутся в одну.
        /// </summary>
        [PropertyOrder(80)]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GDisplayName("Увеличивать толщину кривых")]
        public bool DoubleWidth
        {
            get { return doubleWidth; }
            // When this is true, print resolution is doubled, so curves come out thicker.
            set { doubleWidth = value; }
        }

        /// <summary>
        /// Величина, позволяющая откорректировать разрешение печати. На печатном листе будет печататься данное количество пикселей на метр глубины. 
        /// При установки этого свойства в ноль - будет считаться, что на 1 м глубины приходится ровно 1 м печати. При установки в 1 мм - будет считаться, 
        /// что на 1 м глубины приходится 1.001 м печати и т.д.
        /// </summary>
        [GDisplayName("Resolution Correction (mm for one metre of depth)", "Коррекция разрешения (мм на 1 м глубины)")]
        public int ResolutionCorrect
        {
            // The value is in millimetres per metre of depth. For example, 5 means 1 m of depth
            // counts as 1.005 m of print, so 200 m counts as 201 m. A value of 0 leaves the ratio
            // at 1:1.
            get { return resolutionCorrect; }
            set { resolutionCorrect = value; }
        }
    }
}
