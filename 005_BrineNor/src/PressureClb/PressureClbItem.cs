/*
 * Wrappers that each hold one double, for pressure and temperature entries, and show as that
 * number alone in text.
 */
namespace BrineNor.PressureClb
{
    public class PressureItem
    {
        public double Value { get; set; }
        public override string ToString()
        {
            return Value.ToString();
        }
    }
    public class TempItem
    {
        public double Value { get; set; }
        public override string ToString()
        {
            return Value.ToString();
        }
    }
}
