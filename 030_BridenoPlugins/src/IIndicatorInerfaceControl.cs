namespace Brideno.Plugins
{
	public interface IIndicatorInerfaceControl
	{
	}
}
