/*
 * Exposes a single settable float time constant, named Ferro.
 */
namespace ValsaRel
{
    internal interface IFerroFilterTimeConstantData
    {
        float Ferro { get; set; }
    }
}
