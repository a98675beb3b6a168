/*
 * A nominal calibration pressure that displays as its bare number.
 */
namespace Brideno.PressureClb
{
    public class PressureItem
    {
        public double Value { get; set; }
        public override string ToString()
        {
            return Value.ToString();
        }
    }
}
