/*
 * Subclass of DialogBase with a zero cycle, no curves, and null names, driver and channel prefix.
 */
namespace Brideno.Plugins;

public class Dialog_E2BK : DialogBase
{
	public override double Cicle => 0.0;

	protected override void InitCurves()
	{
	}

	public override string PltName => null;

	public override string DevName => null;

	public override string Driver => null;

	protected override string ChannlePrefix => null;

	public Dialog_E2BK()
	{
	}
}
