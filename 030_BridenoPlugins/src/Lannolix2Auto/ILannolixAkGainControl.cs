namespace Brideno.Plugins.Lannolix2Auto
{
	public interface ILannolixAkGainControl
	{
	}
}
