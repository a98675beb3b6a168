// Stand-in for the hidden-string helper `TextsDataSpeed` that DataProcessor calls and no file
// declares. It decodes nothing: the lookup gives back a placeholder made of its own name.
namespace Brideno.Registrators
{
    internal static class TextsDataSpeed
    {
        internal static string LBaHDUsXMvc7X() => "#LBaHDUsXMvc7X";
    }
}
