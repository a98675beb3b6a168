using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Brideno.Scanner;
using System.Drawing.Design;
using Brideno.Registration.Task;

namespace Brideno.Registration
{

    /// <summary>
    /// Набор данных для расчета показателя общего качества изображения
    /// </summary>
    [Editor(typeof(SingleObjectEditor), typeof(UITypeEditor))]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class QualityDrawSettings
    {
        /// <summary>
        /// Empty text keeps the collapsed property grid row blank instead of showing the type name.
        /// </summary>
        public override string ToString() { return ""; }

        private bool _enabled = false;
        /// <summary>
        /// Режим "Общие показатели качества" включен
        /// </summary>
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GDisplayName("Включено")]
        public bool Enabled { get { return _enabled; } set { _enabled = value; } }

        private bool _showStatus = false;
        /// <summary>
        /// Отображать статус качества в рез. задачи
        /// </summary>
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GDisplayName("Отображать статус в заголовке")]
        public bool ShowStatus { get { return _showStatus; } set { _showStatus = value; } }

        /// <summary>
        /// Centre of the zone along the track in centimetres, so the defaults 0.5 and 1 cover 0 to
        /// 1 cm.
        /// </summary>
        private decimal _position = 0.5m;
        /// <summary>
        /// Координата средней точки важной зоны изображения (в см)
        /// </summary>
        [TypeConverter(typeof(NormDecimalConverter))]
        [GDisplayName("Позиция на дорожке, см")]
        public decimal PositionCM { get { return _position; } set { _position = value; } }

        private decimal _width = 1;
        /// <summary>
        /// Ширина важной зоны изображения (в см)
        /// </summary>
        [TypeConverter(typeof(NormDecimalConverter))]
        [GDisplayName("Ширина, см")]
        public decimal WidthCM { get { return _width; } set { _width = value; } }

        private QualityValueItemCollection _items = new QualityValueItemCollection();
        /// <summary>
        /// Графики-уточнения оценки
        /// </summary>
        [GDisplayName("Элементы")]
        [TypeConverter(typeof(ItemsListArrayConvertor))]
        [ExpandProperties]
        public QualityValueItemCollection Items { get { return _items; } set { _items = value; } }
    }
    
    /// <summary>
    /// Коллекция калибровочных коррекций для IIteamsCollection
    /// </summary>
    public class QualityValueItemCollection : List<QualityValueItem>, IItemsCollection
    {
        /// <summary>
        /// Поиск строки коррекции, оптимальной по яркости для указанного значения яркости
        /// </summary>
        /// <param name="v">Значение яркости (0-255)</param>
        /// <returns>Значение поправки или null, если подходящих поправок не нашлось</returns>
        public QualityValueItem GetMatchItem(double v) { return null; }
        /// <summary>
        /// Most members return null or do nothing, so callers of Clone, GetItem, NewItem or
        /// GetMatchItem must handle null.
        /// </summary>
        public string CollectionName { get { return null; } } //Название коллекции
        public IItemsCollection Clone() { return null; } //Копию коллекции элементов
        /// <summary>
        /// Accepts every type, so the type check never rejects an object.
        /// </summary>
        public bool DataTypeSupported(System.Type type) { return true; } //Признак поддержки объекта типа
        public object GetItem(string name) { return null; } //Объект из коллекции по имени
        /// <summary>
        /// Returns this list itself, so edits through the returned list change this collection.
        /// </summary>
        public System.Collections.IList GetList() { return this; } //Список объектов коллекции
        public object NewItem() { return null; } //Новый объект для добавления в коллекцию
        public void SomePropertyChanged(PropertyValueChangedEventArgs e) { } //Вызывается при изменении одного из значений свойств элемента коллекции
    }

}
