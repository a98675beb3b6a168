/*
 * An attribute class declared in the System.Runtime.CompilerServices namespace. Constructing it
 * calls RuntimeInitializer.Initialize, and two internal static methods read its static instance
 * field.
 */
using RuntimeSupport;

namespace System.Runtime.CompilerServices
{
  public sealed class SuppressIldasmAttribute : Attribute
  {
    private static SuppressIldasmAttribute instance;

    /// <summary>
    /// NoInlining on each member keeps it a separate call instead of letting the JIT merge it into
    /// its callers.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public SuppressIldasmAttribute()
    {
      RuntimeInitializer.Initialize();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsInstanceNull()
    {
      return SuppressIldasmAttribute.instance == null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static SuppressIldasmAttribute GetInstance()
    {
      return SuppressIldasmAttribute.instance;
    }
  }
}
