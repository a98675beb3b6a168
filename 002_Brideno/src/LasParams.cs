/*
 * Holds five separately settable LasInfoCollection sections, displayed as version, well, curves,
 * parameters and additional information. Each section is a plain get/set property over its own
 * field, and the constructor fills all five with empty collections. The class-level TypeConverter
 * and the per-property DisplayName and PropertyOrder attributes are metadata read through
 * System.ComponentModel, not logic of their own.
 */
namespace Brideno
{
    [System.ComponentModel.TypeConverter(typeof(Brideno.PropertySorter))]
    public class LasParams
    {
        /// <summary>
        /// One backing field per section; none is read-only, so a setter can replace a section with
        /// a different collection, or with null, after construction.
        /// </summary>
        LasInfoCollection verInfo; LasInfoCollection wellInfo; LasInfoCollection curvesInfo; LasInfoCollection paramsInfo; LasInfoCollection otherInfo;
        
        [System.ComponentModel.DisplayName("Версия")]
        [Brideno.PropertyOrder(10)]
        public LasInfoCollection VerInfo
        {
            // NoInlining keeps each accessor as a separate call that the JIT will not inline; the
            // same attribute appears on every accessor and on the constructor.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return verInfo; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                // There is no null check here, so any value, including null, replaces the section.
                verInfo = value;
            }
        }

        [Brideno.PropertyOrder(20)]
        /// <summary>
        /// Возвращает или задает информацию о скважине, с которой
        /// производилась запись.
        /// </summary>
        [System.ComponentModel.DisplayName("Скважина")]
        public LasInfoCollection WellInfo
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return wellInfo; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                wellInfo = value;
            }
        }

        [Brideno.PropertyOrder(30)]
        [System.ComponentModel.DisplayName("Кривые")]
        public LasInfoCollection CurvesInfo
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return curvesInfo; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                curvesInfo = value;
            }
        }

        /// <summary>
        /// The order value 35 lies between the curves section's 30 and the additional section's 40.
        /// </summary>
        [Brideno.PropertyOrder(35)]
        [System.ComponentModel.DisplayName("Параметры")]
        public LasInfoCollection ParamsInfo
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return paramsInfo; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                paramsInfo = value;
            }
        }

        [Brideno.PropertyOrder(40)]
        [System.ComponentModel.DisplayName("Дополнительно")]
        public LasInfoCollection OtherInfo
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return otherInfo; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                otherInfo = value;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public LasParams()
        {
            // Every section starts as an empty collection, so each getter returns a non-null value
            // until a setter assigns null.
            verInfo = new LasInfoCollection();
            wellInfo = new LasInfoCollection();
            curvesInfo = new LasInfoCollection();
            paramsInfo = new LasInfoCollection();
            otherInfo = new LasInfoCollection();
        }
    }
}
