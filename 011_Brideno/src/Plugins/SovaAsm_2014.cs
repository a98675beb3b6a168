
/*
 * Sova plugin that fills the inherited processor list in a fixed order.
 */
namespace Brideno.Plugins
{
	public class SovaAsm_2014 : SovaAsm
	{
		public override void ChannelsCalculated(RegistredData data, RegData raw)
		{
		}

		public SovaAsm_2014()
		{
			// The base constructor has already created Procs, so these Add calls are valid.
			base.Procs.Add(new Sova_OSN());
			base.Procs.Add(new Sova_SH());
			base.Procs.Add(new Sova_STI());
			base.Procs.Add(new Sova_S9RZ2());
		}
	}
}
