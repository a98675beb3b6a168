/*
 * Two limit modes; CalculatorAm's bag is created with Ceil.
 */
namespace BeldeDor
{
    internal enum LimitType
    {
        Ceil,
        Floor
    }
}
