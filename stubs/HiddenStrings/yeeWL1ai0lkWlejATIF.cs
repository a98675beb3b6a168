// Stand-in for the obfuscator's start-up call `yeeWL1ai0lkWlejATIF.XIkAP2aEXk4GGvG8vYU.du5aM9gOibyOa()` that the code makes and no file declares.
// The start-up work it stood for is not part of the program's jobs; the stand-in does nothing.
namespace yeeWL1ai0lkWlejATIF
{
    internal static class XIkAP2aEXk4GGvG8vYU
    {
        internal static void du5aM9gOibyOa() { }
    }
}
