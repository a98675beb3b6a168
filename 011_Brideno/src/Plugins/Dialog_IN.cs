/*
 * Subclass of DialogBase that also overrides data loading: LoadGetDataFunc receives a library
 * handle and does nothing with it, and GetData ignores every pointer argument and returns 0.
 */
using System;
using System.Runtime.CompilerServices;

namespace Brideno.Plugins;

public class Dialog_IN : DialogBase
{
	/// <summary>
	/// The enum declares no named values, so readMode stays at its default 0 unless something
	/// assigns it.
	/// </summary>
	private enum ReadMode
	{
	}

	private ReadMode readMode;

	/// <summary>
	/// NoInlining keeps this override as its own frame and stops the JIT from inlining it.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	protected override void LoadGetDataFunc(nint lib)
	{
	}

	protected override unsafe int GetData(ushort num, ushort tip, double* pDepthData, ushort* pDataAns, double* pResData, ushort* resCnt)
	{
		return 0;
	}

	protected override void InitCurves()
	{
	}

	public override string PltName => null;

	public override string DevName => null;

	public override string Driver => null;

	protected override string DllPrefix => null;

	public Dialog_IN()
	{
	}
}
