/*
 * Inherits the record detection, calibration layout and channel number unchanged, and changes only
 * the device name and the connection name.
 */
using Brideno.Plugins;
using System.Runtime.CompilerServices;

namespace Brideno.Plugins;

public class Drameno76P_150_Reader : Drameno38P_150_Reader
{
	public override string Name
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return "КЕДР-76-П-150";
		}
	}

	public override string Reg3Name
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return "Подключение кедр-76-П-150";
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public Drameno76P_150_Reader()
	{
	}
}
