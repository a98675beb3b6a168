/*
 * Subclass of DialogBase whose curve setup adds nothing and whose names and driver are null.
 */
namespace Brideno.Plugins;

public class Dialog_EKM : DialogBase
{
	protected override void InitCurves()
	{
	}

	public override string PltName => null;

	public override string DevName => null;

	public override string Driver => null;

	public Dialog_EKM()
	{
	}
}
