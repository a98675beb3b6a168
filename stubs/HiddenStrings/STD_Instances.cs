// Stand-in for the start-up call `STD_Instances.Init()` that AKSH_NW_Settings makes and no file declares.
// The start-up work it stood for is not part of the program's jobs; the stand-in does nothing.
namespace Brideno.Plugins
{
    internal static class STD_Instances
    {
        internal static void Init() { }
    }
}
