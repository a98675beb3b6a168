/*
 * Subclass of DialogBase with no curves and null names, channel prefix and driver; Dialog_RK4
 * inherits from it.
 */
namespace Brideno.Plugins;

public class Dialog_RK5 : DialogBase
{
	protected override void InitCurves()
	{
	}

	public override string PltName => null;

	public override string DevName => null;

	protected override string ChannlePrefix => null;

	public override string Driver => null;

	public Dialog_RK5()
	{
	}
}
