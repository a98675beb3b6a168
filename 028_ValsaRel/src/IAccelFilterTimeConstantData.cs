/*
 * Exposes a single settable float time constant, named Accel.
 */
namespace ValsaRel
{
    internal interface IAccelFilterTimeConstantData
    {
        float Accel { get; set; }
    }
}
