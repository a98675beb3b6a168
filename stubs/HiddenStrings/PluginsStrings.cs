// Stand-in for the hidden-string class `Strings` that the plug-ins (DialogAsm) read and no file
// declares. It decodes nothing: each member gives back a placeholder made of its own name.
namespace Brideno.Plugins
{
    internal static class Strings
    {
        internal static string Rele => "#Rele";
        internal static string Waiting2 => "#Waiting2";
        internal static string Fatigue => "#Fatigue";
    }
}
