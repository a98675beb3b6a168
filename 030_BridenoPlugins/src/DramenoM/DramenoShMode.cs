/*
 * Three explicit int codes; the default value 0 names no member.
 */
namespace DramenoM
{
    public enum DramenoShMode
    {
        Ac = 1,
        NoiseWave = 32769,
        NoiseSpec = 32768
    }
}
