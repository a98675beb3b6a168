using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

namespace Brideno.Registration
{
    /// <summary>
    /// Индивидуальная калибровка кривой по эталонной кривой
    /// </summary>
    [XmlInclude(typeof(LineCurve))]
    public class CommonCurvesCollection:CurvesCollection
    {
        /// <summary>
        /// Создать новую кривую
        /// </summary>
        /// <returns></returns>
        public override object NewItem()
        {
            // New items added to the collection are always LineCurve; XmlInclude on the class lets
            // that type serialize through the base collection.
            return new LineCurve();
        }
    }

    /// <summary>
    /// Индивидуальные калибровки для результирующей кривой
    /// </summary>
    [Serializable]
    public class AdditCurveInfo
    {
        public AdditCurveInfo():base()
        {
            
            // Created in the constructor so that ClbFiles is not null for a new instance; the
            // setter still accepts null.
            ClbFiles = new CurveClbFileCollection();
        }

        private decimal? _RecordPoint;
        /// <summary>
        /// Точка записи в базу - Один - до калибровок, Два - после для зависимых калибровок
        /// </summary>
        [GDisplayName("Точка записи")]
        [System.ComponentModel.TypeConverter(typeof(NormDecimalConverter))]
        public decimal? RecordPoint { get => _RecordPoint; set => _RecordPoint = value; }

        CurveClbFileCollection _clbFiles;
        /// <summary>
        /// Файлы  калибровок для табличной калибровки
        /// </summary>
        [GDisplayName("Файлы калибровок")]
        public CurveClbFileCollection ClbFiles
        {
            get => _clbFiles;
            set
            {
                _clbFiles = value;
            }
        }
    }


    /// <summary>
    /// Базовый класс с фильтрацией свойств по типу входных данных
    /// </summary>
    [Serializable]
    public class SourceDataTypeFilterablePropertyBase : FilterablePropertyBase
    {
        #region ICustomTypeDescriptor


        /// <summary>
        /// Переопределить событие Видимости. Скрыть свойства, не относящиеся к типу входных данных калибровки
        /// </summary>
        /// <param name="pd"></param>
        /// <returns></returns>
        protected override bool IsPropertyVisible(PropertyDescriptor pd, PropertyDescriptorCollection pdc)
        {
            // This flag marks the property as hidden, and the method returns its inverse.
            bool bIsPropertyVisible = false;
            // Filtering applies only to CurveClb instances; every property of any other derived
            // type stays visible.
            if (this is CurveClb clb)
            {
                foreach (var attr in pd.Attributes)
                {
                    if (attr is ClbPropertyFilterAttribute ff)
                    {
                        // A property is hidden if any of its filter attributes omits the current
                        // DataSourceType. Properties without the attribute stay visible.
                        if (!ff.Types.Contains(clb.DataSourceType))
                            bIsPropertyVisible = true;
                    }
                }
            }

            return !bIsPropertyVisible;
        }

        #endregion
    }

    /// <summary>
    /// Фильтр свойства калибровочной модели на тип входных данных
    /// </summary>
    [Serializable]
    public class ClbPropertyFilterAttribute : System.Attribute
    {
        public List<ClbDataSourceType> Types;
        public ClbPropertyFilterAttribute(params ClbDataSourceType[] types)
        {
            Types = new List<ClbDataSourceType>();
            // Replaces the list created on the line above with the params array; calling with no
            // arguments gives an empty list, which hides the property for every source type.
            Types = types.ToList();
        }
    }
}
