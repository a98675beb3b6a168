/*
 * Declares a property-grid editor that asks for a drop-down style of editing, and an attribute
 * that can only be placed on properties (Inherited lets overrides carry it too) and takes a
 * property name and a value. Both of the attribute's getters return null.
 */
#pragma warning disable 1591

using System;
using System.Drawing.Design;
using System.IO.Ports;
using System.Windows.Forms.Design;
using System.ComponentModel;

namespace Brideno
{
    /// <summary>
    /// Для выбора комменого порта в пропертяс браузере
    /// </summary>
    public class ComPortNumberSelectorEditor : UITypeEditor
    {
        /// <summary>
        /// The property grid assigns whatever this method returns back to the property being
        /// edited.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            return null;
        }

        /// <summary>
        /// Получить стиль этого редактора. Нам нужен выпадающий режим.
        /// </summary>
        /// <param name="context">Контекст</param>
        /// <returns>Стиль редактора</returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // DropDown makes the property grid show an arrow button beside the value, and clicking
            // it calls EditValue.
            return UITypeEditorEditStyle.DropDown;
        }
    }

    /// <summary>
    ///  See DynamicPropeties
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public class DynamicPropertyFilterAttribute : Attribute
    {
        private string PropertyName_;
        private string ShowOn_;


        public string PropertyName
        {
            get
            {
                return null;
            }
        }

        public string ShowOn
        {
            get
            {
                return null;
            }
        }

        public DynamicPropertyFilterAttribute(string propertyName, string value)
        {
        }

    }
    #pragma warning restore 1591
}
