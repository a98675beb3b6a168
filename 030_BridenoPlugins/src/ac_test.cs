/*
 * Plugin that passes received register data straight to the base handler.
 */
namespace Brideno.Plugins;

public class ac_test : BasePlugin
{
	public override void RegDataReceived(RegData raw)
	{
		base.RegDataReceived(raw);
	}
}
