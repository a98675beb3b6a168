/*
 * Describes an adapter by its name and its length in metres, stored as XML through
 * XmlSerrializedObject. Save writes it into the shared adapters folder as Name.adp. ToAsmItem
 * turns it into an assembly item flagged as an adapter.
 */
using System.Runtime.CompilerServices;

namespace Brideno.Registrators.Horiz;

public class HorizAdapter : XmlSerrializedObject
{
    decimal _lengthM;
    HorizComplex _complex;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public HorizAsmItem ToAsmItem() => new HorizAsmItem()
    {
        Name = Name,
        DeviceLengthM = LengthM,
        IsAdapter = true,
    };

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Save() => Save(HorizAdapters.Path + Name + ".adp");

    public decimal LengthM { [MethodImpl(MethodImplOptions.NoInlining)]get => _lengthM; [MethodImpl(MethodImplOptions.NoInlining)]set { _lengthM = value; } }
    /// <summary>
    /// Truncates toward zero, so 1.2345 m gives 1234.
    /// </summary>
    public int LengthMM { [MethodImpl(MethodImplOptions.NoInlining)]get => (int)(LengthM * 1000); }
    public HorizComplex Complex { [MethodImpl(MethodImplOptions.NoInlining)]get => _complex; [MethodImpl(MethodImplOptions.NoInlining)]set { _complex = value; } }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override XmlSerrializedObject CreateNew() => new HorizAdapter();
}
