namespace Brideno.Plugins
{
	public interface IKaskadOpenCloseControl
	{
	}
}
