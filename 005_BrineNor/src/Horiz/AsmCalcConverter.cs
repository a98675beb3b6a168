using Brideno.Registrators.Horiz;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace BrineNor.Horiz
{
    /// <summary>
    /// The total length of an assembly's items, as the assembly editor shows it ("1.23 м").
    /// </summary>
    public class AsmCalcConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var items = value as IEnumerable<HorizAsmItem>;
            return items == null ? "" : items.Sum(i => i.LengthM).ToString("0.00") + " м";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
