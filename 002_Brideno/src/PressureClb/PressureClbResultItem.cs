/*
 * One measured point: reference pressure, raw pressure code and measured temperature.
 */
namespace Brideno.PressureClb
{
    public class PressureClbResultItem
    {
        public PressureItem RealPressure { get; set; }
        public double PressureCode { get; set; }
        public double TempValue { get; set; }
    }
}
