/*
 * String property converter that records each converted value in a reference list named after the
 * edited property. If GetEntry finds no list, it first creates that list's .ref file.
 */
using System;
using System.ComponentModel;

namespace Brideno
{
    public class WellEntryTypeConverter : StringConverter
    {

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            // This needs a non-null context with a PropertyDescriptor. The lookup uses the
            // lower-cased name, while the new file keeps the original casing.
            string v = context.PropertyDescriptor.Name;
            if (Registration.ReferEntry.GetEntry(Brideno.RegPaths.ReferPath, v.ToLower()) == null)
                new Registration.ReferEntry() { VaribleName = v, Name = v }.Save(Brideno.RegPaths.ReferPath + v + ".ref");
            Registration.ReferEntry.AddValue(v, value.ToString());
            return base.ConvertFrom(context, culture, value);
        }
    }
}
