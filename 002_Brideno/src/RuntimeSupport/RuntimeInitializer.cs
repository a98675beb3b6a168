/*
 * An internal class whose Initialize method, instance constructor and static constructor all have
 * empty bodies. NoInlining keeps each call to them a real call.
 */
using System.Runtime.CompilerServices;

namespace RuntimeSupport
{
  internal class RuntimeInitializer
  {
    private static bool initialized = false;

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void Initialize()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public RuntimeInitializer()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    static RuntimeInitializer()
    {
    }
  }
}
