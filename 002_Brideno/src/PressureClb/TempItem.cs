/*
 * A nominal calibration temperature that displays as its bare number.
 */
namespace Brideno.PressureClb
{
    public class TempItem
    {
        public double Value { get; set; }
        public override string ToString()
        {
            return Value.ToString();
        }
    }
}
