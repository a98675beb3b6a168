/*
 * Keeps report generation parameters as a list of ReportParam entries, which the
 * XmlSerrializedObject base stores and edits. This class supplies the base with its file filter,
 * start directory, editor caption and the content of a new set. GetParams obtains an instance
 * through the base's generic GetObject, and GetParam then picks the entry whose template name
 * matches. ReportParam is a plain holder of mostly string values, each tagged with a display name,
 * a category and, for most, an order number used by the property editor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.IO;
using System.Xml.Serialization;

namespace Brideno.Registration.KIP
{
    /// <summary>
    /// Задает необходимые параметры генерации отчетов
    /// </summary>
    public class ReportParams : XmlSerrializedObject
    {
         /// <summary>
        ///  Список параметров
        /// </summary>
        #region Список параметров
        private List<ReportParam> _Params = new List<ReportParam>();
        /// <summary>
        /// The backing list is created empty with the object, so GetParam on a fresh instance loops
        /// over nothing and returns null; the setter replaces the list object outright.
        /// </summary>
        [GDisplayName("Список параметров")]
        public List<ReportParam> Params
        {
            get
            {
                return _Params;
            }
            set
            {
                _Params = value;
            }
        }

        /// <summary>
        /// Returns whatever the base class's generic GetObject yields for this type; how the
        /// instance is found or built is decided there.
        /// </summary>
        public static ReportParams GetParams()
        {
            return XmlSerrializedObject.GetObject<ReportParams>();
        }

        #endregion

        /// <summary>
        /// Matches without regard to case by lower-casing both names in the current culture, and
        /// returns the first entry in list order, so among duplicates the earlier one wins. A null
        /// template, or an entry whose TemplateName is null, never matches; no match gives null.
        /// Example: template "Act" finds an entry named "ACT".
        /// </summary>
        public ReportParam GetParam(String template)
        {
            foreach (ReportParam param in Params)
                if (param.TemplateName != null && template != null && param.TemplateName.ToLower() == template.ToLower())
                    return param;

            return null;
        }

        /// <summary>
        /// Uses the Windows Forms file-dialog filter syntax: the label goes before the bar and the
        /// pattern after it, so only .par files are offered.
        /// </summary>
        public override string FileFilter
        {
            get
            {
                return "Параметры отчетов (*.par)|*.par";
            }
        }

        /// <summary>
        /// Read on every access, so it follows the process working directory at that moment.
        /// </summary>
        public override string DefaultDir
        {
            get
            {
                return Environment.CurrentDirectory;
            }
        }

        /// <summary>
        /// A new set starts with one blank ReportParam already in the list, so there is an entry to
        /// edit; its strings are null and IntervalInfoStrNum is 0.
        /// </summary>
        public override XmlSerrializedObject CreateNew()
        {
            ReportParams repParams = new ReportParams();

            repParams.Params.Add(new ReportParam());

            return repParams;
        }

        public override string EditorCaption
        {
            get
            {
                return "Параметры отчетов";
            }
        }
    }

    /// <summary>
    /// Параметр отчета
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public class ReportParam : GlobalizedObject
    {
        #region Шаблон
        private string _TemplateName;
        /// <summary>
        /// TemplateName is the key that GetParam compares, so two entries that differ only in
        /// letter case count as the same template there.
        /// </summary>
        [GDisplayName("Шаблон")]
        [PropertyOrder(10)]
        [Editor(typeof(SelectFileTypeEditor), typeof(UITypeEditor))]
        [FileSearсh(Path = "Report", Ext = ".xls", ShowExt = false)]
        [Category("Общие")]
        public String TemplateName
        {
            get { return _TemplateName; }
            set { _TemplateName = value; }
        }

        #endregion

        #region Дата регистрации
        private String _RegDate;
        /// <summary>
        /// Unlike every other property, RegDate has no PropertyOrder. It is kept as text rather
        /// than a DateTime, so no date format is checked.
        /// </summary>
        [GDisplayName("Дата регистрации")]
        [Category("Общие")]
        public String RegDate
        {
            get { return _RegDate; }
            set { _RegDate = value; }
        }

        #endregion

        #region Номер первой строки интервала

        private int _IntervalInfoStrNum;
        /// <summary>
        /// The only numeric value in the class, it defaults to 0 when never set, while every other
        /// value defaults to null.
        /// </summary>
        [GDisplayName("Номер первой строки интервала")]
        [PropertyOrder(20)]
        [Category("Интервал")]
        public int IntervalInfoStrNum
        {
            get { return _IntervalInfoStrNum; }
            set { _IntervalInfoStrNum = value; }
        }

        #endregion

        #region Номер интервала
        private string intervalCounter;
        /// <summary>
        /// Order 25 falls between the neighbouring values 20 and 30, placing this property between
        /// IntervalInfoStrNum and DiapStart wherever PropertyOrder drives the order.
        /// </summary>
        [GDisplayName("Номер файла"), PropertyOrder(25), Category("Интервал")]
        public string IntervalCounter
        {
            get { return intervalCounter; }
            set { intervalCounter = value; }
        }
        #endregion

        #region Начало диапазона
        private string _DiapStart;
        /// <summary>
        /// The range bounds and the values after them are stored as free text, so nothing checks
        /// that start precedes end or that the values are numbers.
        /// </summary>
        [GDisplayName("Начало диапазона")]
        [PropertyOrder(30)]
        [Category("Интервал")]
        public String DiapStart
        {
            get { return _DiapStart; }
            set { _DiapStart = value; }
        }

        #endregion

        #region Конец диапазона
        private string _DiapEnd;
        [GDisplayName("Конец диапазона")]
        [PropertyOrder(40)]
        [Category("Интервал")]
        public String DiapEnd
        {
            get { return _DiapEnd; }
            set { _DiapEnd = value; }
        }

        #endregion

        #region Направление
        private string _Direction;
        [GDisplayName("Направление")]
        [PropertyOrder(50)]
        [Category("Интервал")]
        public String Direction
        {
            get { return _Direction; }
            set { _Direction = value; }
        }

        #endregion

        #region Шаг квантования
        private string _Step;
        [GDisplayName("Шаг квантования")]
        [PropertyOrder(60)]
        [Category("Интервал")]
        public String Step
        {
            get { return _Step; }
            set { _Step = value; }
        }

        #endregion

        #region Дата начала
        private string _StartDate;
        [GDisplayName("Дата начала")]
        [PropertyOrder(70)]
        [Category("Интервал")]
        public String StartDate
        {
            get { return _StartDate; }
            set { _StartDate = value; }
        }

        #endregion

        #region Время начала
        private string _StartTime;
        [GDisplayName("Время начала")]
        [PropertyOrder(80)]
        [Category("Интервал")]
        public String StartTime
        {
            get { return _StartTime; }
            set { _StartTime = value; }
        }

        #endregion

        #region Время окончания
        private string _EndTime;
        [GDisplayName("Время окончания")]
        [PropertyOrder(90)]
        [Category("Интервал")]
        public String EndTime
        {
            get { return _EndTime; }
            set { _EndTime = value; }
        }

        #endregion

        #region Скорость
        private string _Speed;
        [GDisplayName("Скорость")]
        [PropertyOrder(100)]
        [Category("Интервал")]
        public String Speed
        {
            get { return _Speed; }
            set { _Speed = value; }
        }

        #endregion

        #region Название прибора
        private string _DeviceName;
        [GDisplayName("Название прибора")]
        [PropertyOrder(110)]
        [Category("Интервал")]
        public String DeviceName
        {
            get { return _DeviceName; }
            set { _DeviceName = value; }
        }

        #endregion

        #region Номер прибора
        private string _DeviceNumber;
        [GDisplayName("Номер прибора")]
        [PropertyOrder(120)]
        [Category("Интервал")]
        public String DeviceNumber
        {
            get { return _DeviceNumber; }
            set { _DeviceNumber = value; }
        }

        #endregion

        #region Примечание
        private string _Description;
        [GDisplayName("Примечание")]
        [PropertyOrder(130)]
        [Category("Интервал")]
        public String Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        #endregion

        #region Диапазон глубин
        private string _DepthDiapason;
        [GDisplayName("Диапазон глубин")]
        [PropertyOrder(140)]
        [Category("Интервал")]
        public String DepthDiapason
        {
            get { return _DepthDiapason; }
            set { _DepthDiapason = value; }
        }

        #endregion

        #region Имя прибора и номер
        private string _DeviceNameAndNumber;
        [GDisplayName("Имя прибора и номер")]
        [PropertyOrder(150)]
        [Category("Интервал")]
        public String DeviceNameAndNumber
        {
            get { return _DeviceNameAndNumber; }
            set { _DeviceNameAndNumber = value; }
        }

        #endregion

        /// <summary>
        /// Returns the same fixed label for every entry, whatever its template, so a list that
        /// shows entries by ToString cannot tell them apart.
        /// </summary>
        public override string ToString()
        {
            return "Параметр отчета";
        }
    }
}
