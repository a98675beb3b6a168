/*
 * In CalcTP, copies channel "time2" into CP["Spor"] when the dictionary has it; otherwise CP is
 * left unchanged.
 */
using System.Collections.Generic;

namespace Brideno.Plugins {
	public class ShipK : ShipPlugin {
		private int counter1;
		private int counter2;
		private int counter3;
		private int counter4;

		protected override void CalcTP(Dictionary<string, double> ch)
		{
		       if (ch.ContainsKey("time2"))
		       CP["Spor"] = ch["time2"];
		}

		protected override List<RegData> Extract(RegData rd) {
				return null;
		}
	}
}
