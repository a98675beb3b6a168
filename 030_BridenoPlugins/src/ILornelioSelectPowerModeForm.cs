namespace Brideno.Plugins
{
	public interface ILornelioSelectPowerModeForm
	{
	}
}
