/*
 * Prepares restored flash data by setting the planshet to the "Aux" channel and colouring the
 * "Reg_1" channel red; records pass only when the base check accepts them.
 */
using Brideno.Calculations;
using Brideno.Device;
using Brideno.Registration;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Plugins
{
	public class Sas90FlashDataRestorer : FlashDataRestorer
	{
		private SAS90MT plugin;

		public Sas90FlashDataRestorer()
		{
		}

		protected override void PreparePlanshet(Planshet p)
		{
			p.RegistrationChannel = "Aux";
			// FirstOrDefault gives null when no channel is named "Reg_1", and setting the colour
			// then throws.
			p.Channels.FirstOrDefault((Channel ch) => ch.Name == "Reg_1").CustomColor = Color.Red;
		}

		protected override void PrepareCfg(PriborConfig cfg)
		{
		}

		protected override bool PrepareData(RegData rd)
		{
			if (!base.PrepareData(rd))
			{
				return false;
			}
			return true;
		}
	}
}
