namespace Brideno.Plugins
{
	public interface IMeltelin_AKP90SHUControl
	{
		Meltelin_AKP90SHUControlModel Model { get; }
	}
}
