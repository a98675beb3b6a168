/*
 * Takes a value with a time constant and exposes the resulting filtered value.
 */
namespace ValsaRel
{
    internal interface IDataFilter
    {
        double FilteredValue { get; }

        void AcceptNewValue(double value, double firstFilterTimeConstant);
    }
}
