/*
 * On new data, adds channel k_TWNGhour by joining the low byte of DataB[6225], as the high byte,
 * with bits 8–15 of DataB[6226], as the low byte.
 */
using IK5Wrapper;

using Brideno;

namespace Brideno.Plugins
{
	public class CO_76_90 : BasePlugin
	{
		public override void ChannelsCalculated(RegistredData data, RegData raw)
		{
			var c_OffsetBNakopl_Nachalo = 6225;
			if (raw.HasNewData == true && raw.DataB.Length > c_OffsetBNakopl_Nachalo + 1)
			{
				var k_TWNGhour = ((raw.DataB[c_OffsetBNakopl_Nachalo] & 0xFF)<<8) + ((raw.DataB[c_OffsetBNakopl_Nachalo+1]>>8)&0xFF);

				data.Chanels.Add("k_TWNGhour", k_TWNGhour);
			}
		}

	}
}
