/*
 * Holds eight on/off flags, each a bool property with a display name in three languages and, on
 * all but RecInterval, a BooleanTypeConverter, so a property editor built on System.ComponentModel
 * can show and toggle them. How the names are shown is left to the GlobalizedObject base and the
 * attributes.
 */
using System.ComponentModel;

namespace Brideno
{
    public class BigDepthSettings:GlobalizedObject
    {
        bool showDepth;
        bool showSpeed;
        bool showLastMM;
        bool showNabeg;
        bool showNatyazh;
        bool lowDepth;
        bool time;
        bool recInterval;

        /// <summary>
        /// A new instance shows depth and speed only; the other six flags keep the bool default of
        /// false.
        /// </summary>
        public BigDepthSettings()
        {
            ShowDepth = true;
            ShowSpeed = true;
        }

        /// <summary>
        /// Setters only store the value and raise no change notification.
        /// </summary>
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GDisplayName("Depth", "Глубина", "Dərinlik")]
        public bool ShowDepth
        {
            get { return showDepth; }
            set { showDepth = value; }
        }

        [TypeConverter(typeof(BooleanTypeConverter))]
        [GDisplayName("Speed", "Скорость", "Sürət")]
        public bool ShowSpeed
        {
            get { return showSpeed; }
            set { showSpeed = value; }
        }

        [TypeConverter(typeof(BooleanTypeConverter))]
        [GDisplayName("Last MM", "Последная метка", "Sonuncu nişan")]
        public bool ShowLastMM
        {
            get { return showLastMM; }
            set { showLastMM = value; }
        }

        [TypeConverter(typeof(BooleanTypeConverter))]
        [GDisplayName("Nabeg", "Набег", "İşləmə")]
        public bool ShowNabeg
        {
            get { return showNabeg; }
            set { showNabeg = value; }
        }

        [TypeConverter(typeof(BooleanTypeConverter))]
        [GDisplayName("Tense", "Натяжение", "Gərilmə")]
        public bool ShowTense
        {
            get { return showNatyazh; }
            set { showNatyazh = value; }
        }

        [TypeConverter(typeof(BooleanTypeConverter))]
        [GDisplayName("LowDepth", "Глубина нижней точки", "Aşağı nöqtənin dərinliyi")]
        public bool LowDepth
        {
            get { return lowDepth; }
            set { lowDepth = value; }
        }

        [TypeConverter(typeof(BooleanTypeConverter))]
        [GDisplayName("Time", "Время", "Zaman")]
        public bool Time
        {
            get { return time; }
            set { time = value; }
        }

        /// <summary>
        /// No BooleanTypeConverter is attached here, so the standard bool converter of the
        /// component model applies to this flag.
        /// </summary>
        [GDisplayName("RecInterval", "Текущий интервал записи", "Cari qeydiyyat intervalı")]
        public bool RecInterval
        {
            get { return recInterval; }
            set { recInterval = value; }
        }
    }
}
