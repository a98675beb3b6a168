/*
 * Describes a GIS goal that is edited in a property grid. A goal has a name, a set of research
 * types, a report template and a list of reference books. Attributes on each property pick its
 * display name, converter or editor. The two converters show a string array in the grid as a label
 * and its element count, and pass every other case to their base classes. ContainsRefer lets
 * callers ask, ignoring case, whether a reference book name is among Refers.
 */
using System;
using System.ComponentModel;

namespace Brideno.Controls.Registration
{
    public class OneGisGoal
    {
        /// <summary>
        /// Every array starts empty rather than null, so ContainsRefer and the converters see zero
        /// elements on a fresh goal; the name starts as a placeholder.
        /// </summary>
        public OneGisGoal()
        {
            Types = new string[] { };
            Name = "New";
            Refers = new string[] { };
            Report = "";
        }

        [GDisplayName("Типы исследований")]
        [TypeConverter(typeof(OneGisGoalTypeConverter))]
        public string[] Types { get; set; }

        [GDisplayName("Название цели ГИС")]
        public string Name { get; set; }

        public override string ToString()
        {
            return Name;
        }

        [GDisplayName("Шаблон")]
        [FileSearсh(Path = "REPORT", Ext = ".xls", ShowExt = false)]
        public string Report { get; set; }


        [GDisplayName("Используемые справочники")]
        [TypeConverter(typeof(SelectReferListTypeConverter))]
        [CustomPropertyGridEditorAttribue(EditorName = "GisGolasRefersListPropertyGridEditor")]
        public string[] Refers { get; set; }


        /// <summary>
        /// Compares lowercased copies, so "Ref" matches "REF". An empty Refers returns false, and a
        /// null referName, a null Refers or a null entry throws NullReferenceException.
        /// </summary>
        public bool ContainsRefer(string referName)
        {
            foreach (var item in Refers)
                if (item.ToLower() == referName.ToLower())
                    return true;
            return false;
        }
    }

    public class OneGisGoalTypeConverter : StringArrayConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {

            // Only text conversion of a string array is changed, so three types show as the label
            // followed by 3.
            if ((destinationType == typeof(string)) && (value is string[]))
            {
                return "Элементов: " + (value as string[]).Length.ToString();
            }
            else
                return base.ConvertTo(context, culture, value, destinationType);


        }
    }

    public class SelectReferListTypeConverter : ArrayConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            // Same rule as the type converter but built on ArrayConverter, so a Refers array with
            // zero entries shows the label followed by 0.
            if ((destinationType == typeof(string)) && (value is string[]))
            {
                string[] s = value as string[];
                return "Количество: " + s.Length.ToString();
            }
            else
                return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
