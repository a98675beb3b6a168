/*
 * Base for every piece of an assembly. It keeps length, weight, diameter and a picture, which
 * AsmEntriesCollection sums and describes. It leaves the name to subclasses, and ToString returns
 * that name, so anything that lists entries by ToString shows the subclass's name.
 */
using System.ComponentModel;

namespace Brideno.Registration
{
    /// <summary>
    /// Фрагмент сборки
    /// </summary>
    public abstract class AsmEntry
    {
        /// <summary>
        /// These start at 0 until set. Per their display names, length is in metres, weight in
        /// kilograms and diameter in millimetres.
        /// </summary>
        private decimal length, weight, diam;
        /// <summary>
        /// Created with each entry, so Picture is not null unless it is set to null.
        /// </summary>
        private AsmItemPicture picture = new AsmItemPicture();

        /// <summary>
        /// Длинна
        /// </summary>
        [GDisplayName("Длина, м")]
        [TypeConverter(typeof(NormDecimalConverter))]
        public decimal Length { get { return length; } set { if (length == value) return; length = value; } }

        /// <summary>
        /// Вес
        /// </summary>
        [GDisplayName("Вес, кг"), TypeConverter(typeof(NormDecimalConverter))]
        public decimal Weight { get { return weight; } set { if (weight == value) return; weight = value; } }

        /// <summary>
        /// Диаметр
        /// </summary>
        [GDisplayName("Диаметр, мм"), TypeConverter(typeof(NormDecimalConverter))]
        public decimal Diam { get { return diam; } set { if (diam == value) return; diam = value; } }

        /// <summary>
        /// Изображение
        /// </summary>
        [GDisplayName("Изображение")]
        public AsmItemPicture Picture { get { return picture; } set { if (picture == value) return; picture = value; } }

        public override string ToString()
        {
            return GetName();
        }

        /// <summary>
        /// Возвращает название фрагмента сборки
        /// </summary>
        /// <returns></returns>
        public abstract string GetName();
    }
}
