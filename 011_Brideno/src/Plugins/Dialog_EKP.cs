/*
 * Subclass of DialogBase that reports zero for both KbCount and Cicle, null names, driver and bit
 * driver, and adds no curves.
 */
namespace Brideno.Plugins;

public class Dialog_EKP : DialogBase
{
	public override int KbCount => 0;

	public override double Cicle => 0.0;

	protected override void InitCurves()
	{
	}

	public override string PltName => null;

	public override string DevName => null;

	public override string Driver => null;

	protected override string BitDriver => null;

	public Dialog_EKP()
	{
	}
}
