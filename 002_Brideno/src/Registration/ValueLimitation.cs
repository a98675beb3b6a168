using System.ComponentModel;

namespace Brideno.Registration
{
    //
    // Summary:
    //     Defines the minimum and maximum value of a registration parameter
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ValueLimitation
    {
        //
        // Summary:
        //     Gets or Sets the maximum value
        [TypeConverter(typeof(NormDoubleConverter))]
        [GDisplayName("Максимальное значение")]
        public double MaxValue { get; set; }

        //
        // Summary:
        //     Gets or Sets the minimum value
        [GDisplayName("Минимальное значение")]
        [TypeConverter(typeof(NormDoubleConverter))]
        public double MinValue { get; set; }

        //
        // Summary:
        //     Converts this object to a displayable string
        //
        // Returns:
        //     Returns the range in format min:max
        public override string ToString()
        {
            // Neither bound is checked against the other, so a MinValue above MaxValue still
            // prints as given, for example "5:2".
            return MinValue.ToString() + ":" + MaxValue.ToString();
        }
    }
}
