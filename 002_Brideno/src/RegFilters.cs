/*
 * Exposes a group of filter strings as static read-only properties on an abstract class, so
 * callers read them through the type name without an instance. Thirteen of the fourteen properties
 * build their value on each read by passing a key literal and a second literal to one shared
 * format literal. Cls instead returns CLS.FileFilter. No state is stored, and no call order is
 * required.
 */
using System.Runtime.CompilerServices;

#nullable enable
namespace Brideno
{
  /// <summary>
  /// Being abstract, with only static members, the type acts purely as a named holder for these
  /// values.
  /// </summary>
  public abstract class RegFilters
  {
    public static string RD
    {
      // NoInlining keeps this getter as its own call rather than letting the JIT fold it into the
      // caller. The same attribute is on every formatted getter below.
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        // Declared nullable, yet always assigned a literal here, so the value passed to the
        // formatter is never null.
        string? key = "M5aHxJa7DbvSMdG9heo.dNlAltMPGF(18790)";
        // The result is rebuilt on every read, not cached, so each read allocates a new string.
        // The format literal is the one every sibling getter uses; they differ only in their two
        // arguments.
        return string.Format("M5aHxJa7DbvSMdG9heo.dNlAltMPGF(18810)", (object) key, "M5aHxJa7DbvSMdG9heo.dNlAltMPGF(13432)");
      }
    }

    public static string Refer
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        string? key = "M5aHxJa7DbvSMdG9heo.dNlAltMPGF(18848)";
        return string.Format("M5aHxJa7DbvSMdG9heo.dNlAltMPGF(18810)", (object) key, "M5aHxJa7DbvSMdG9heo.dNlAltMPGF(10908)");
      }
    }

    public static string Assembly
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        string? key = "M5aHxJa7DbvSMdG9heo.dNlAltMPGF(18914)";
        return string.Format("M5aHxJa7DbvSMdG9heo.dNlAltMPGF(18810)", (object) key, "M5aHxJa7DbvSMdG9heo.dNlAltMPGF(18934)");
      }
    }

    public static string Cfg
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        string? key = "M5aHxJa7DbvSMdG9heo.dNlAltMPGF(18950)";
        return string.Format("M5aHxJa7DbvSMdG9heo.dNlAltMPGF(18810)", (object) key, "M5aHxJa7DbvSMdG9heo.dNlAltMPGF(8158)");
      }
    }

    public static string Plansh
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        string? key = "M5aHxJa7DbvSMdG9heo.dNlAltMPGF(18994)";
        return string.Format("M5aHxJa7DbvSMdG9heo.dNlAltMPGF(18810)", (object) key, "M5aHxJa7DbvSMdG9heo.dNlAltMPGF(19050)");
      }
    }

    public static string Calibrations
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        string? key = "M5aHxJa7DbvSMdG9heo.dNlAltMPGF(19072)";
        return string.Format("M5aHxJa7DbvSMdG9heo.dNlAltMPGF(18810)", (object) key, "M5aHxJa7DbvSMdG9heo.dNlAltMPGF(19100)");
      }
    }

    public static string Palett
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        string? key = "M5aHxJa7DbvSMdG9heo.dNlAltMPGF(19128)";
        return string.Format("M5aHxJa7DbvSMdG9heo.dNlAltMPGF(18810)", (object) key, "M5aHxJa7DbvSMdG9heo.dNlAltMPGF(19144)");
      }
    }

    public static string LAS
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        string? key = "M5aHxJa7DbvSMdG9heo.dNlAltMPGF(19162)";
        return string.Format("M5aHxJa7DbvSMdG9heo.dNlAltMPGF(18810)", (object) key, "M5aHxJa7DbvSMdG9heo.dNlAltMPGF(13850)");
      }
    }

    public static string HRZ
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        string? key = "M5aHxJa7DbvSMdG9heo.dNlAltMPGF(19184)";
        return string.Format("M5aHxJa7DbvSMdG9heo.dNlAltMPGF(18810)", (object) key, "M5aHxJa7DbvSMdG9heo.dNlAltMPGF(19206)");
      }
    }

    public static string GDT
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        string? key = "M5aHxJa7DbvSMdG9heo.dNlAltMPGF(19218)";
        return string.Format("M5aHxJa7DbvSMdG9heo.dNlAltMPGF(18810)", (object) key, "M5aHxJa7DbvSMdG9heo.dNlAltMPGF(19240)");
      }
    }

    public static string LIS
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        string? key = "M5aHxJa7DbvSMdG9heo.dNlAltMPGF(19252)";
        return string.Format("M5aHxJa7DbvSMdG9heo.dNlAltMPGF(18810)", (object) key, "M5aHxJa7DbvSMdG9heo.dNlAltMPGF(19274)");
      }
    }

    public static string Const
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        string? key = "M5aHxJa7DbvSMdG9heo.dNlAltMPGF(19286)";
        return string.Format("M5aHxJa7DbvSMdG9heo.dNlAltMPGF(18810)", (object) key, "M5aHxJa7DbvSMdG9heo.dNlAltMPGF(13246)");
      }
    }

    /// <summary>
    /// Returns CLS.FileFilter directly, so this entry is not formatted here and yields whatever
    /// that member yields.
    /// </summary>
    public static string Cls => CLS.FileFilter;

    public static string Interval
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        // Follows the same key-plus-literal pattern as the getters above. Changing the shared
        // format literal would alter all thirteen formatted results together.
        string? key = "M5aHxJa7DbvSMdG9heo.dNlAltMPGF(19308)";
        return string.Format("M5aHxJa7DbvSMdG9heo.dNlAltMPGF(18810)", (object) key, "M5aHxJa7DbvSMdG9heo.dNlAltMPGF(13410)");
      }
    }
  }
}
