// Stand-in for the obfuscator's start-up call `jqf9C4uwty1npQ2wttN.rLb46Nu87TrXedVwKyt.aCjOhQvz3achN()` that the code makes and no file declares.
// The start-up work it stood for is not part of the program's jobs; the stand-in does nothing.
namespace jqf9C4uwty1npQ2wttN
{
    internal static class rLb46Nu87TrXedVwKyt
    {
        internal static void aCjOhQvz3achN() { }
    }
}
