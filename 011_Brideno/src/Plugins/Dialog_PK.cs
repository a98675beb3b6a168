/*
 * Subclass of DialogBase with a zero cycle, no curves, and null PltName, DevName and Driver.
 */
namespace Brideno.Plugins;

public class Dialog_PK : DialogBase
{
	public override double Cicle => 0.0;

	protected override void InitCurves()
	{
	}

	public override string PltName => null;

	public override string DevName => null;

	public override string Driver => null;

	public Dialog_PK()
	{
	}
}
