/*
 * Picks a device code from the tablet profile name on activation, then stores the port name
 * followed by that code in hex and a trailing "C" in the config's Lannolix2InputBytes. On each
 * received block, it sets the source of a channel named "raw" to the block length, creating that
 * channel on first use.
 */
#pragma warning disable 1591

using System.Linq;

namespace Brideno.Plugins
{
	public class Lannolix2Auto485 : BasePlugin
	{
		public override void Activate(string argument, Registration.Planshet plt, PriborConfig cfg)
		{
			base.Activate(argument, plt, cfg);

			var n = (Planshet as XmlSerrializedObject).Name;
			// If the profile name matches no case, Lannolix2InputBytes keeps whatever value it
			// already had.
			switch (n)
			{
				case "АИР-13":
					{
						DargData(21, 0);
						break;
					}
				case "АИР-9":
					{
						DargData(19, 0);
						break;
					}
				case "АИР-12B":
					{
						DargData(25, 0);
						break;
					}
				case "ТРИВОКА":
					{
						DargData(20, 0);
						break;
					}
				case "АИР-8B":
					{
						DargData(32, 48);
						break;
					}
				case "АИР-10":
					{
						DargData(20, 0);
						break;
					}
				case "СТАНЦИЯ-10":
					{
						DargData(0x03, 0);
						break;
					}
				case "МАГИС-2 ГАЗ":
					{
						DargData(5, 12);
						break;
					}
				case "МАГИС-4Ж ГКМ":
					{
						DargData(33, 48);
						break;
					}
				case "МАГИС-2Pro-05":
					{
						DargData(24, 0);
						break;
					}
				case "ЭРУДИТ-5 (E5-0)":
					{
						DargData(23, 0);
						break;
					}
				case "МАГИС-2м-22 КОД":
					{
						DargData(65, 21);
						break;
					}
				case "АИР 31 А31.1АДНО":
					{
						DargData(0x1E, 66);
						break;
					}
				case "МАГИС-2м ГАК-0,2-3":
					{
						DargData(64, 20);
						break;
					}
			}
		}

		private void DargData(int DeviceCodeINT, int ChanelCod)
		{
			// Convert.ToString with base 16 gives lowercase hex without padding, so 21 becomes
			// "15C", 0x1E becomes "1eC" and 0x03 becomes "3C".
			var dd = System.Convert.ToString(DeviceCodeINT, 16) + "C";

			PriborConfig.Lannolix2InputBytes = Planshet.Lannolix2PortName + dd;
		}

		public override void RegDataReceived(RegData raw)
		{
			raw.DataB[0] = '\uB000';
			var cleared = "raw" + raw.DataB.Length;

			var config = PriborConfig;
			// Updating the first existing "raw" channel instead of always adding one keeps
			// repeated calls from growing the list. For example, a 12-element block sets the
			// source to "raw12".
			ChanelInfo info = config.Chanels.FirstOrDefault(c => c.ChanelName == "raw");

			if (info == null)
			{
				config.Chanels.Add(info = new ChanelInfo("raw", cleared));
			}
			else
			{
				info.ChanelSource = cleared;
			}
		}
	}
}

#pragma warning restore 1591
