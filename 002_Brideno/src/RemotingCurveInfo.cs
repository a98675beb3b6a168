/*
 * A serializable, COM-visible pair of a string name and a double value, exposed through
 * IRemotingCurveInfo; each accessor only reads or writes its backing field and is marked
 * NoInlining.
 */
#nullable disable
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Brideno
{
  [ComVisible(true)]
  [Serializable]
  public class RemotingCurveInfo : IRemotingCurveInfo
  {
    private string name;
    private double value;

    public string Name
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get => this.name;
      [MethodImpl(MethodImplOptions.NoInlining)] set => this.name = value;
    }

    public double Value
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get => this.value;
      [MethodImpl(MethodImplOptions.NoInlining)] set => this.value = value;
    }
  }
}
