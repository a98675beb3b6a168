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
            var result = new Lannolix2AutoTesterItems();
            result.AddRange(this);
            return result;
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
        public void SomePropertyChanged()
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
}
