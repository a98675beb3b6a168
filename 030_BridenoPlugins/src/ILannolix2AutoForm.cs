namespace Brideno.Plugins
{
	public interface ILannolix2AutoForm
	{
	}
}
