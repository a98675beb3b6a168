/*
 * WPF value converter that shows a double as text with a fixed number of decimals. NaN becomes
 * "--", and any other value or target type becomes an empty string. Conversion is one-way only.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace BrineNor
{
    public class DoubleToStringConverter : IValueConverter
    {
        public int DecimalPlaces { get; set; } = 2;
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is double && targetType == typeof(string))
            {
                var dblVal = (double)value;
                if (double.IsNaN(dblVal))
                {
                    return "--";
                }
                // With DecimalPlaces 2 the format is "0.00", so 3.14159 gives "3.14". No format
                // provider is passed, so the current thread culture sets the decimal separator,
                // not the culture argument.
                return dblVal.ToString("0." + new string('0', DecimalPlaces));
            }

            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
