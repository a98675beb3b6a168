namespace Brideno.Plugins.Lannolix2Auto
{
	public interface ILannolixAkGainControl
	{
		void Init(Lannolix2AutoStatus plugin, bool twoKuSupported);

		void SetData(RegData rd, RegistredData data);
	}
}
