// Stand-in for the hidden resource table `_My.Resources.Resources` that the obfuscated designer code reads and no file declares.
// It decodes nothing: each entry gives back a placeholder made of its name.
namespace _My.Resources
{
    internal static class Resources
    {
        internal static string Label1_Text => "#Label1_Text";
        internal static string LocationX_W => "#LocationX_W";
        internal static string LocationY => "#LocationY";
        internal static string LocationY_Wnd => "#LocationY_Wnd";
    }
}
