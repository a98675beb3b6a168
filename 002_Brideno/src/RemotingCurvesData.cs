/*
 * A serializable, COM-visible list of RemotingCurveInfo entries that also carries one set of
 * values for the whole list: a time, a speed, an integer depth, a counter, two ushort arrays and
 * the CurrentRegistartorType string. Entries are added through the inherited List methods.
 * GetValue returns an entry as IRemotingCurveInfo, so a caller that sees only the interface can
 * still read entries by position. The DataB and DataBSource setters store the array reference
 * given, not a copy, so the caller and this object share one array.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Brideno
{
  [ComVisible(true)]
  [Serializable]
  public class RemotingCurvesData : List<RemotingCurveInfo>, IRemotingCurvesData
  {
    private DateTime time;
    private double speed;
    private int depth;
    private int dataCounter;
    private ushort[] dataB;
    private ushort[] dataBSource;
    private string currentRegistartorType;

    public DateTime Time
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get => this.time;
      [MethodImpl(MethodImplOptions.NoInlining)] set => this.time = value;
    }

    public double Speed
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get => this.speed;
      [MethodImpl(MethodImplOptions.NoInlining)] set => this.speed = value;
    }

    public int Depth
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get => this.depth;
      [MethodImpl(MethodImplOptions.NoInlining)] set => this.depth = value;
    }

    public int DataCounter
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get => this.dataCounter;
      [MethodImpl(MethodImplOptions.NoInlining)] set => this.dataCounter = value;
    }

    public ushort[] DataB
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get => this.dataB;
      [MethodImpl(MethodImplOptions.NoInlining)] set => this.dataB = value;
    }

    public ushort[] DataBSource
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get => this.dataBSource;
      [MethodImpl(MethodImplOptions.NoInlining)] set => this.dataBSource = value;
    }

    public string CurrentRegistartorType
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get => this.currentRegistartorType;
      [MethodImpl(MethodImplOptions.NoInlining)] set => this.currentRegistartorType = value;
    }

    /// <summary>
    /// GetValue goes through the List indexer, so an index below zero or at or beyond Count throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public IRemotingCurveInfo GetValue(int index) => this[index];
  }
}
