// Stand-in for the hidden-string helper `uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo` that the obfuscated code calls and no file declares.
// It decodes nothing: it gives back a placeholder made of the number it is asked for.
namespace uWyskQaT3MIGRL5jSNO
{
    internal static class M5aHxJa7DbvSMdG9heo
    {
        internal static string dNlAltMPGF(int id) => "#" + id;
    }
}
