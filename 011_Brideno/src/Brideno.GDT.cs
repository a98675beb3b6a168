/*
 * Declares an abstract serializable base type GDT, an exception type with no members of its own,
 * and two nested types that describe a GDT's settings. GDTParams is a plain struct of public
 * fields, and GDTInfo is a read-only view of the same settings whose properties carry Russian
 * display captions and numeric ordering for a property grid. A GDTParams value passed to the
 * GDTInfo constructor arrives as a copy, because the struct is passed by value.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
namespace Brideno
{
    /// <summary>
    /// Declares no constructors, so only the compiler-supplied parameterless one exists and the
    /// message comes from the Exception default.
    /// </summary>
    public class GDTException : Exception
    {
    }
    /// <summary>
    /// SerializableAttribute is not inherited, so each concrete subclass needs its own attribute to
    /// be serializable.
    /// </summary>
    [Serializable]
    public abstract class GDT
    {
        /// <summary>
        /// Protected on an abstract class, so only derived types can call it; NoInlining keeps it a
        /// separate call frame.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected GDT()
        {
        }
        /// <summary>
        /// The TypeConverter attribute makes property grids ask PropertySorter for this type's
        /// property list, where the PropertyOrder numbers below are available.
        /// </summary>
        [TypeConverter(typeof(PropertySorter))]
        public class GDTInfo
        {
            /// <summary>
            /// Holds a whole GDTParams struct; assigning one here copies every field instead of
            /// sharing the caller's instance.
            /// </summary>
            private GDTParams parameters;
            /// <summary>
            /// Because prms is a struct taken by value, the caller's later edits to its own
            /// variable never reach this instance.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public GDTInfo(GDTParams prms)
            {
            }
            /// <summary>
            /// Order 10 is the lowest value, so in ascending order Caption comes first.
            /// </summary>
            [DisplayName("Название")]
            [PropertyOrder(10)]
            public string Caption
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return null;
                }
            }
            [DisplayName("Тип")]
            [PropertyOrder(20)]
            public string Type
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return null;
                }
            }
            /// <summary>
            /// Attribute order in source varies between properties and has no effect; only the
            /// PropertyOrder value matters.
            /// </summary>
            [PropertyOrder(30)]
            [DisplayName("Еденица изм.")]
            public string Measure
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return null;
                }
            }
            [PropertyOrder(40)]
            [DisplayName("Формат")]
            public int Format
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return 0;
                }
            }
            [DisplayName("Кровля")]
            [PropertyOrder(50)]
            public double Roof
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return 0;
                }
            }
            [PropertyOrder(60)]
            [DisplayName("Подошва")]
            public double Foot
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return 0;
                }
            }
            [DisplayName("Шаг глубины")]
            [PropertyOrder(70)]
            public double Step
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return 0;
                }
            }
            /// <summary>
            /// Begin, End and Delta use decimal, while the depth values Roof, Foot and Step use
            /// double.
            /// </summary>
            [PropertyOrder(80)]
            [DisplayName("Начало по времени")]
            public decimal Begin
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return default(decimal);
                }
            }
            [DisplayName("Конец по времени")]
            [PropertyOrder(90)]
            public decimal End
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return default(decimal);
                }
            }
            [PropertyOrder(100)]
            [DisplayName("Шаг по времени")]
            public decimal Delta
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return default(decimal);
                }
            }
            [DisplayName("Дата создания")]
            [PropertyOrder(110)]
            public string CreateTime
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return null;
                }
            }
            [DisplayName("Дата изменения")]
            [PropertyOrder(120)]
            public string ModifyTime
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return null;
                }
            }
            /// <summary>
            /// Order 125 falls between ModifyTime at 120 and NullValueStr at 130, so it fits there
            /// without renumbering the others.
            /// </summary>
            [PropertyOrder(125)]
            [DisplayName("Источник")]
            public string SourseFile
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return null;
                }
            }
            /// <summary>
            /// Caption means "missing value"; this is a string, not a number.
            /// </summary>
            [DisplayName("Отсутствующее значение")]
            [PropertyOrder(130)]
            public string NullValueStr
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return null;
                }
            }
            [DisplayName("Примечание")]
            [PropertyOrder(140)]
            public string Remark
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// A default GDTParams has null strings and zeros in every numeric field.
        /// </summary>
        public struct GDTParams
        {
            public string Caption;
            public string Measure;
            public int Format;
            public double Roof;
            public double Foot;
            public double Step;
            public decimal Begin;
            public decimal End;
            public decimal Delta;
            public string CreateTime;
            public string ModifyTime;
            public string NullValueStr;
            public string SourceFile;
            public string Remark;
            /// <summary>
            /// Type sits last in the struct but has order 20 in GDTInfo; field order here does not
            /// set display order.
            /// </summary>
            public string Type;
        }
    }
}
