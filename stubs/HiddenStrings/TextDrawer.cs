// Stand-in for the hidden-string helper `TextDrawer` that AksTaskForm reads and no file declares.
// It decodes nothing: it gives back a placeholder made of the number it is asked for.
namespace Brideno.Plugins
{
    internal static class TextDrawer
    {
        internal static string _0003FF46(int id) => "#" + id;
        internal static string _00023342(int id) => "#" + id;
    }
}
