/*
 * Keeps IGN43_M1's frame handling but returns null offsets, null fon data, zero frame size and
 * empty record text, and does nothing in ChannelsCalculated.
 */
using System;

namespace Brideno.Plugins
{
	public class IGN43_M2 : IGN43_M1
	{
		protected override string GetDataForRec(IgnBase.fonData fon, IgnBase.z30z60 sp, int rawCounter, int frameCounter, int depth, DateTime time)
		{
			return "";
		}
		
		protected override IgnBase.fonData GetFonData(RegData raw, int offset)
		{
			return null;
		}
		
		public override int[] Offsets
		{
			get { return null; }
		}
		
		public override int FrameSize
		{
			get { return 0; }
		}

		public override void ChannelsCalculated(RegistredData data, RegData raw)
		{
		}
	}
}
