// Stand-in for the obfuscator's start-up call `aoLmc511SDO4lMXOAr.bQfKrp7JRvu47Q9ygQ.WKZrMhRzZJudo()` that the code makes and no file declares.
// The start-up work it stood for is not part of the program's jobs; the stand-in does nothing.
namespace aoLmc511SDO4lMXOAr
{
    internal static class bQfKrp7JRvu47Q9ygQ
    {
        internal static void WKZrMhRzZJudo() { }
    }
}
