// Stand-in for the obfuscator's constructor calls `g8Y7yK2xmPFBjM9LDuvk(this)` and `BSHgnc2xKAvJ4egR9aIK(this)`
// that the obfuscator's own helper classes (011 MvrnbLG5qHAf8AgSJmK, uDce1JG14EVfLd1r2ne) make and no file declares.
// They stood for the base object constructor, which C# runs anyway; the stand-ins do nothing.
namespace MvrnbLG5qHAf8AgSJmK
{
    internal partial class J5oBxxGW1ZforBliQ6s
    {
        static void g8Y7yK2xmPFBjM9LDuvk(object o) { }
    }
}

namespace uDce1JG14EVfLd1r2ne
{
    internal partial class ROUabVG2hMA1XDJ59HG
    {
        static void BSHgnc2xKAvJ4egR9aIK(object o) { }
    }
}
