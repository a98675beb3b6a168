/*
 * Subclass of DialogBase whose overrides report a zero cycle and null names, driver and prefixes,
 * and whose curve setup adds nothing.
 */
namespace Brideno.Plugins;

public class Dialog_2IK : DialogBase
{
	public override double Cicle => 0.0;

	protected override void InitCurves()
	{
	}

	public override string PltName => null;

	public override string DevName => null;

	public override string Driver => null;

	protected override string ChannlePrefix => null;

	protected override string DllPrefix => null;

	public Dialog_2IK()
	{
	}
}
