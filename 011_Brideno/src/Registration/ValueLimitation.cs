/*
 * Holds a minimum and maximum double shown as an expandable property group, with each bound
 * formatted by NormDoubleConverter and labelled through GDisplayName.
 */
using System.ComponentModel;

namespace Brideno.Registration
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ValueLimitation
    {
        [GDisplayName("Минимальное значение")]
        [TypeConverter(typeof(NormDoubleConverter))]
        public double MinValue { get; set; }
        
        [TypeConverter(typeof(NormDoubleConverter))]
        [GDisplayName("Максимальное значение")]
        public double MaxValue { get; set; }

        public override string ToString()
        {
            return base.ToString();
        }
    }
}
