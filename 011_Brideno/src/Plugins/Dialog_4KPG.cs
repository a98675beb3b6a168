/*
 * Subclass of DialogBase whose curve setup adds nothing and whose names, driver, channel prefix
 * and library prefix are all null.
 */
namespace Brideno.Plugins;

public class Dialog_4KPG : DialogBase
{
	protected override void InitCurves()
	{
	}

	public override string PltName => null;

	public override string DevName => null;

	public override string Driver => null;

	protected override string ChannlePrefix => null;

	protected override string DllPrefix => null;

	public Dialog_4KPG()
	{
	}
}
