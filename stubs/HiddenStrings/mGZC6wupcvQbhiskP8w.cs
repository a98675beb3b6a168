// Stand-in for the obfuscator's type-token helper `mGZC6wupcvQbhiskP8w.NygJhwuP8kNuBjwy5w1.DdnOhQAmoOwE2(int)` that the
// code calls and no file declares: it gives the handle of the type that a metadata token names in the assembly it is
// compiled into.
namespace mGZC6wupcvQbhiskP8w
{
    internal static class NygJhwuP8kNuBjwy5w1
    {
        internal static System.RuntimeTypeHandle DdnOhQAmoOwE2(int token)
        {
            return typeof(NygJhwuP8kNuBjwy5w1).Module.ResolveType(token).TypeHandle;
        }
    }
}
