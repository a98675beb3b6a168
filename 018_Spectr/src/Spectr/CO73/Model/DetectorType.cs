/*
 * Names two detector variants as enum values.
 */
namespace Spectr.CO73.Model
{
    public enum DetectorType
    {
        LaBr_50x50,
        LaBr_50x100
    }
}
