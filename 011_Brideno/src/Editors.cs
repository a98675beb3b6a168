using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms.Design;

namespace Brideno
{
    /// <summary>
    /// Редактор для коллекций, только имя и кнопка редактирования
    /// </summary>
    public class NamedCollectionEditor : UITypeEditor
    {
        
        /// <summary>
        /// Изменить значение (открыть диалог редактирования коллекции)
        /// </summary>
        /// <param name="context"></param>
        /// <param name="provider"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) 
        {
            // svc may be null when the host offers no editor service.
            IWindowsFormsEditorService svc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

            // The dialog edits an XML clone, so Cancel leaves the property unchanged; OK gives the
            // edited clone back as the new value.
            if (svc != null && value is IItemsCollection)
            {
                var col = value.CloneXml() as IItemsCollection;
                dlgListEditor dlg = new dlgListEditor(col) { Text = context.PropertyDescriptor?.DisplayName };
                return (dlg.ShowDialog() == DialogResult.OK) ? col : value;
            }
            return value;
        }

        /// <summary>
        /// Editor style
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

    }

#if REPEATS
    /// <summary>
    /// Конвертер для ограниченных строковых свойств
    /// </summary>
    public class LimitStringTypeConverter : StringConverter
    {
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            object o = null;
            // For ResObject owners every string input converts to null instead of passing through.
            if (context != null && context.Instance is ResObject && value is string)
            {
                return o;
            }
            return base.ConvertFrom(context, culture, value);
        }

    }

    /// <summary>
    /// Конвертер для строки ввода ObjectPropertyGrid. Выводит кнопку ... для редактирования текста
    /// </summary>
    public class LargeStringTypeConverter : StringConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // Null shows as an empty string so the grid never shows "null".
                if (value == null)
                    return "";
                else return (((string)value).Length > 0) ? Local.StringConvert.Js(value, '.', '.') : "";
            }
            else
                return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    /// Атрибут редактора для Rich Text Format объекта.
    /// </summary>
    public class RtfEditorAttribute : Attribute
    {
        /// <summary>
        /// Marker attribute with no data; only its presence on a member matters.
        /// </summary>
        public RtfEditorAttribute()
        {
        }
    }

#endif
    /// <summary>
    /// Редактор короткой строки команды прибора ККМ
    /// </summary>
    public class PriborComandStringEditor :  UITypeEditor
    {
        string mCaption;

        /// <summary>
        /// Заголовок окна редактирования 
        /// </summary>
        public string Caption
        {
            get { return mCaption; }
            set { mCaption = value; }
        }

        /// <summary>
        /// Изменить строку команды в диалоге ввода
        /// </summary>
        /// <param name="context"></param>
        /// <param name="provider"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (value is string)
            {
                // A caption left unset shows as an empty window title instead of null.
                if (mCaption == null)
                    mCaption = "";
                InputBox dlg = new InputBox();

                dlg.Text = mCaption;
                dlg.txtInputString.Text = (string)value;
                // Only OK returns the edited text; cancel falls through to the base editor with
                // the original value.
                if (dlg.ShowDialog() == DialogResult.OK)
                    return dlg.txtInputString.Text;

            }

            // Non-string values are not edited here and go to the base editor.
            return base.EditValue(context, provider, value);
        }

        /// <summary>
        /// Editor style
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }
    }
}
