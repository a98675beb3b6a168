/*
 * Turns a PltListInfo list entry into the description text of the planshet it points to, loading
 * the file on every conversion. Any other value or a missing file yields null, and ConvertBack
 * always returns null.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using Brideno.Registration;
using System.IO;

namespace BrineNor
{
    public class PlanshetFileToDescriptionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is PltListInfo)
            {
                var file = (value as PltListInfo).FileName;
                if (File.Exists(file))
                    return Planshet.FromFile(file).GetMethodsDescription();
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
