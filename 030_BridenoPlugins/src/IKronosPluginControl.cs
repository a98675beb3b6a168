namespace Brideno.Plugins
{
	public interface IKronosPluginControl
	{
	}
}
