using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;

using Brideno;
using Brideno.Registration;

namespace Brideno.Plugins
{

    /// <summary>
    /// Список деклараций
    /// Особенности: 1) имя коллекции
    /// 2) значения выводятся в окошко и редактируются с помощью конвертера ItemsListArrayConvertor
    /// 3) динамически добалвяются новые элементы
    /// 4) существуют вычисляемые свойства 
    /// </summary>
    [TypeConverter(typeof(ItemsListArrayConvertor))]
    public class Lannolix2AutoTesterItems : List<Lannolix2AutoTesterItem>, IItemsCollection
    {
        /// <summary>
        /// Может ли коллекция содержать элементы заданного типа
        /// </summary>
        /// <param name="type">Инспектируемый тип</param>
        /// <returns>Результат</returns>
        public bool DataTypeSupported(Type type)
        {
            // Only directly implemented interfaces are checked; a type passes when any of them is
            // exactly IAsmAutoDetectEntry.
            foreach (Type t in type.GetInterfaces())
            {
                if (t == typeof(IAsmAutoDetectEntry))
                    return true;
            }

            // Types without that interface, including plain classes and value types, are rejected.
            return false;
        }

        /// <summary>
        /// Генерация списка доступных элементов коллекции для для получения списка доступных элементов 
        /// </summary>
        /// <returns>Список элементов коллекции</returns>
        public IList GetList()
        {
            // The list is rebuilt on every call, so the offered assemblies always reflect the
            // current auto-detect entries.
            List<PltAsmEntry> asms = new List<PltAsmEntry>();

            foreach (IAsmAutoDetectEntry asm in AsmAutoDetectEntry.AsmAutoDetectEntries)
            {
                // Assemblies from all entries are merged in entry order; duplicates across entries
                // are kept.
                asms.AddRange(asm.GetAsms());
            }

            return asms;
        }

        /// <summary>
        /// Создание нового объекта коллекции для генерации его в случае добалвения нового элемента в коллекцию
        /// Копия-наследник этого класса в коллцию не включается
        /// </summary>
        /// <returns>Новый объект коллекции</returns>
        public IItemsCollection Clone()
        {
            // A shallow copy: the clone shares the same item objects with this collection.
            return (IItemsCollection)this.MemberwiseClone();
        }

        /// <summary>
        /// Создание нового элемента коллекции для генерации его в случае добалвения нового элемента в вывод параметров 
        /// </summary>
        /// <returns>Новый элемент коллекции</returns>
        public object NewItem()
        {
            // New items start with DataSize 0, no assembly entry and the receive-error flag set.
            return new Lannolix2AutoTesterItem();
        }

        /// <summary>
        /// Имя коллекции
        /// </summary>
        public string CollectionName { get { return "Стенд"; } }

        /// <summary>
        /// Обработка события изменения свойст элемента коллекции
        /// </summary>
        /// <param name="e">Параметры события</param>
        public void SomePropertyChanged(PropertyValueChangedEventArgs e)
        { }

        /// <summary>
        /// Найти значения элемена по признаку равенства имен элементов
        /// </summary>
        /// <param name="name">Имя</param>
        /// <returns>Найденый элемент</returns>
        public object GetItem(string name)
        {
            // Returns the first item whose assembly name matches exactly; later items with the
            // same name are never reached.
            foreach (Lannolix2AutoTesterItem item in this)
            {
                // An item whose AsmEntry is null throws here.
                if (item.AsmEntry.Name == name)
                    return item;
            }

            // Null when no item matches or the collection is empty.
            return null;
        }
    }


    /// <summary>
    /// Фильтр для отображения полей элемента коллекции
    /// </summary>
    public class Lannolix2AutoTesterItem
    {
        private int dataSize = 0;
        public int DataSize
        {
            get { return dataSize; }
            set { dataSize = value; }
        }

        private PltAsmEntry asmEntry = null;
        public PltAsmEntry AsmEntry
        {
            get { return asmEntry; }
            set { asmEntry = value; }
        }

        private bool err_mt = true;
        [DisplayName("Ошибка приема")]
        public bool Err { get { return this.err_mt; } set { this.err_mt = value; } }

        // Методы
        public override string ToString()
        {
            // Throws when no assembly entry has been assigned, which is the default for a new
            // item.
            return asmEntry.Name;
        }
    }

    /// <summary>
    /// Конфигурация тестера потоковых стендов Lannolix 2
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public class Lannolix2AutoTesterConfig : XmlSerrializedObject
    {
        /// <summary>
        /// Receive-error checking is on by default, the same default as for each item.
        /// </summary>
        private bool err_mt = true;
        [DisplayName("Ошибка приема")]
        public bool MtError { get { return this.err_mt; } set { this.err_mt = value; } }

        private bool mode = true;
        [DisplayName("Режим таблицы")]
        public bool TableMode { get { return this.mode; } set { this.mode = value; } }

        /// <summary>
        /// Null until assigned, so code reading Items must handle an absent collection.
        /// </summary>
        private Lannolix2AutoTesterItems items = null;
        [DisplayName("Состав сборки")]
        public Lannolix2AutoTesterItems Items { get { return this.items; } set { this.items = value; } }

        ///
        /// интерфейс XMLSerrializedObject
        ///
        public override string FileFilter { get { return null; } }
        public override string DefaultDir { get { return null; } }
        /// <summary>
        /// Returns null, so no new configuration of this kind is produced through this call.
        /// </summary>
        public override XmlSerrializedObject CreateNew()
        {
            return null;
        }
        public override string EditorCaption { get { return "Конфигурация стенда"; } }

    }
}
