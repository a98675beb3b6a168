/*
 * Derives from Dialog_RK5, keeping its InitCurves and overriding the names, channel prefix and
 * driver to return null.
 */
namespace Brideno.Plugins;

public class Dialog_RK4 : Dialog_RK5
{
	public override string PltName => null;

	public override string DevName => null;

	protected override string ChannlePrefix => null;

	public override string Driver => null;

	public Dialog_RK4()
	{
	}
}
