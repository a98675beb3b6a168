/*
 * Holds a settable time constant and value, plus a get-only filtered value.
 */
namespace ValsaRel
{
    internal interface IFilteredValue
    {
        double FilterTimeConstant { get; set; }

        double Value { get; set; }

        double FilteredValue { get; }
    }
}
