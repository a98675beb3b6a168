namespace Brideno.Plugins
{
	public interface ILannolixGGKLPControl
	{
	}
}
