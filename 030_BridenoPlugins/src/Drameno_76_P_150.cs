/*
 * Reuses the base device unchanged but replaces its reader list with a single 76-model reader.
 */
using Brideno.Plugins;
using System.Runtime.CompilerServices;

namespace Brideno.Plugins;

public class Drameno_76_P_150 : Drameno_38_P_150
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	protected override void CreateReaders()
	{
		Readers = new Drameno38Reader[1] { new Drameno76P_150_Reader() };
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public Drameno_76_P_150()
	{
	}
}
