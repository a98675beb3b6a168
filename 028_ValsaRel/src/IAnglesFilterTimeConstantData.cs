/*
 * Exposes two settable float time constants, DataFromAccel and DataFromFerro.
 */
namespace ValsaRel
{
    internal interface IAnglesFilterTimeConstantData
    {
        float DataFromAccel { get; set; }

        float DataFromFerro { get; set; }
    }
}
