using System.Threading.Tasks;
using System.Windows;

namespace BrineNor
{
    /// <summary>
    /// Описывает окно, которое будет открываться при редактировании данного свойства
    /// </summary>
    public interface IPropertyGridEditorWindow
    {
        /// <summary>
        /// Обязательный, описывает как преобразовывать данный объект в строку. 
        /// Иногда это можно сделать при помощи конвертора, а иногда нужно высчитывать при помощи различных величин
        /// </summary>
        string GetValueText(object value);
        /// <summary>
        /// Применяется в случае если открытие окна отличается от ShowDialog и нужно выполнить специфичные
        /// действия для этого свойства
        /// </summary>
        Task SetPropertyGridValue(object value);
        /// <summary>
        /// Применяется в случае если открытие окна отличается от ShowDialog и нужно выполнить специфичные
        /// действия для этого свойства
        /// </summary>
        object GetPropertyGridValue();
        /// <summary>
        /// Аналогично обычному методу Window.ShowDialog()
        /// </summary>
        bool? ShowDialog();
        /// <summary>
        /// Заголовок окна
        /// </summary>
        string Title { get; set; }
        /// <summary>
        /// Окно-владелец
        /// </summary>
        Window Owner { get; set; }
    }
}
