// Stand-in for the obfuscator's start-up call `Pwy58nG89u40fANRQ9f.KFgLHuGA8FgNkAUX4i2.tgCQjFlxtPM()` that the code makes and no file declares.
// The start-up work it stood for is not part of the program's jobs; the stand-in does nothing.
namespace Pwy58nG89u40fANRQ9f
{
    internal static class KFgLHuGA8FgNkAUX4i2
    {
        internal static void tgCQjFlxtPM() { }
    }
}
