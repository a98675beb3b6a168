namespace Brideno.Plugins
{
	public interface IGKS_BGOControl
	{
	}
}
