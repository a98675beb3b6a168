using System;
using System.Globalization;
using System.Windows.Data;
using Brideno;

namespace BrineNor
{
    /// <summary>
    /// Value converters that the windows' XAML names by x:Static.
    /// </summary>
    public static class WpfConverters
    {
        /// <summary>
        /// A relay state (IsClosed) as text: true gives "Closed", false "Open".
        /// </summary>
        public static IValueConverter OpenClosedConverter { get; } = new BoolToTextConverter(StringExtentions.Loc("Closed", "Замкнуто"), StringExtentions.Loc("Open", "Разомкнуто"));

        class BoolToTextConverter : IValueConverter
        {
            readonly string TrueText;
            readonly string FalseText;

            public BoolToTextConverter(string trueText, string falseText)
            {
                TrueText = trueText;
                FalseText = falseText;
            }

            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return value is bool b ? (b ? TrueText : FalseText) : "";
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
    }
}
